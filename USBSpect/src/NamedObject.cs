namespace USBSpect
{
    /// <summary>
    /// A value with a readable name, e.g. for drop-down lists.
    /// </summary>
    public class NamedObject<T>
    {
        public string Name { get; set; }
        public T Object { get; set; }

        public NamedObject(string name, T obj)
        {
            Name = name;
            Object = obj;
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
