using System;
using System.CodeDom.Compiler;
using System.Text;
using Microsoft.CSharp;

namespace USBSpect
{
    /// <summary>
    /// Turns script source into a script object: the C# source is compiled in memory against this
    /// assembly, and the first public class that implements ScriptInterfaces.IScriptScript is created.
    /// </summary>
    public static class ScriptCompiler
    {
        /// <summary>
        /// Returns the script object, or null with the compiler's errors in errors.
        /// </summary>
        public static ScriptInterfaces.IScriptScript Compile(string source, out string errors)
        {
            errors = string.Empty;
            CompilerParameters parameters = new CompilerParameters();
            parameters.GenerateInMemory = true;
            parameters.GenerateExecutable = false;
            parameters.ReferencedAssemblies.Add("System.dll");
            parameters.ReferencedAssemblies.Add("System.Core.dll");
            parameters.ReferencedAssemblies.Add(typeof(ScriptInterfaces.IScriptScript).Assembly.Location);

            CompilerResults results;
            using (CSharpCodeProvider provider = new CSharpCodeProvider())
            {
                results = provider.CompileAssemblyFromSource(parameters, source);
            }

            if (results.Errors.HasErrors)
            {
                StringBuilder text = new StringBuilder();
                foreach (CompilerError error in results.Errors)
                {
                    if (!error.IsWarning)
                        text.AppendLine(string.Format("Line {0}, column {1}: error {2}: {3}", error.Line, error.Column, error.ErrorNumber, error.ErrorText));
                }
                errors = text.ToString();
                return null;
            }

            foreach (Type type in results.CompiledAssembly.GetExportedTypes())
            {
                if (type.IsClass && !type.IsAbstract && typeof(ScriptInterfaces.IScriptScript).IsAssignableFrom(type))
                    return (ScriptInterfaces.IScriptScript)Activator.CreateInstance(type);
            }
            errors = "The script has no public class that implements ScriptInterfaces.IScriptScript.";
            return null;
        }
    }
}
