using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace USBSpect
{
    /// <summary>
    /// Decides which product features may be used. A feature needs both the edition's permission
    /// (the Allow flags, set from the installed application type and only ever lowered by the
    /// command line) and a licence for a variant that includes it. The program holds no licence
    /// and no way to make one, so Init always finds none: the variant is KSpect, the lowest tier,
    /// and every premium feature is off.
    /// </summary>
    public class LicenceManager
    {
        private static LicenceManager _instance;

        private ProductVariants _productVariant = ProductVariants.KSpect;
        private readonly List<string> _messages = new List<string>();

        public static LicenceManager Instance
        {
            get
            {
                if (_instance == null)
                    _instance = new LicenceManager();
                return _instance;
            }
        }

        /// <summary>
        /// The edition permits the MultiSpect features.
        /// </summary>
        public bool AllowMultispect { get; set; }

        /// <summary>
        /// The edition permits peak analysis.
        /// </summary>
        public bool AllowMultispectAnalysis { get; set; }

        /// <summary>
        /// The edition permits activity analysis and the premium reports.
        /// </summary>
        public bool AllowMultispectAnalysisPremium { get; set; }

        /// <summary>
        /// The licensed variant; KSpect while no licence is held.
        /// </summary>
        public ProductVariants ProductVariant
        {
            get { return _productVariant; }
        }

        private LicenceManager()
        {
        }

        /// <summary>
        /// Looks for the licence; runs after the Allow flags are final. No licence is found, so
        /// the variant is KSpect; an edition that needs a licence gets a message saying so.
        /// </summary>
        public void Init()
        {
            _productVariant = ProductVariants.KSpect;
            _messages.Clear();
            if (AllowMultispect || AllowMultispectAnalysis || AllowMultispectAnalysisPremium)
            {
                _messages.Add(string.Format("No valid {0} licence was found. The program runs with the {1} features only.",
                    ProgramInformation.NameText, ProgramInformation.LicenceName(ProductVariants.KSpect)));
            }
        }

        public bool IsFeatureAvailable(ProductFeatures feature)
        {
            switch (feature)
            {
                case ProductFeatures.MultiSpect:
                    return AllowMultispect && VariantAtLeast(ProductVariants.MultiSpect);
                case ProductFeatures.Analysis:
                    return AllowMultispectAnalysis && VariantAtLeast(ProductVariants.MultiSpectAnalysis);
                case ProductFeatures.MultiSpectPremium:
                    return AllowMultispectAnalysisPremium && VariantAtLeast(ProductVariants.MultiSpectPremium);
                case ProductFeatures.MultiSpectEDF:
                    return AllowMultispectAnalysisPremium && _productVariant == ProductVariants.MultispectEDF;
                default:
                    return false;
            }
        }

        /// <summary>
        /// The variants MultiSpect, Analysis, Premium and EDF each include the ones before them;
        /// KSpect includes none.
        /// </summary>
        private bool VariantAtLeast(ProductVariants variant)
        {
            return _productVariant != ProductVariants.KSpect && (int)_productVariant >= (int)variant;
        }

        /// <summary>
        /// Shows, once, the messages Init collected.
        /// </summary>
        public void ShowLicenceMessages(IWin32Window owner)
        {
            foreach (string message in _messages)
            {
                MessageBox.Show(owner, message, "Licence", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            _messages.Clear();
        }
    }
}
