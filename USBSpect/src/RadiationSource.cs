/*
 * Models a radiation-emitting nuclide whose settable properties each store a value and raise
 * PropertyChanged, but only when the new value differs from the stored one. Every setter routes
 * through OnPropertyChanged, which invokes the subscriber list kept by the lock-free add/remove
 * accessors of the event. Setters of IsIsomer, IsEquilibrium and HalfLife also announce the
 * read-only NuclideSuffix and HalfLifeString properties computed from them. Ordering compares
 * element, atomic mass, isomer flag and equilibrium flag in turn, and Equals is defined as that
 * comparison returning zero. A static helper turns a half-life in seconds into a short text with a
 * scaled unit.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace USBSpect
{
    // Represents a radiation source that emits characteristic gamma/x-rays
    [Serializable]
    public class RadiationSource : IUserEditable, INamedItem, IComparable<RadiationSource>, IComparable, IEquatable<RadiationSource>,
        INotifyPropertyChanged
    {      
        protected static readonly PropertyChangedEventArgs ps_DBId = PropertyChangedArgs.DBId;
        protected static readonly PropertyChangedEventArgs ps_Uncategorised = new PropertyChangedEventArgs("Uncategorised");

        #region Fields

        string name;
        string element;
        double atomicMass;
        bool isIsomer;
        double halfLife;
        bool isEquilibrium;
        IEnumerable<EnergyLine> energyLines;
        bool isBasic;
        bool isUserEditable;
        bool isNobleGas;
        bool isCustom;
        DateTime modified;
        #endregion // Fields

        #region INotifyPropertyChanged members

        /// <summary>
        /// Excluded from binary serialization, so a deserialized instance starts with no
        /// subscribers and a null field.
        /// </summary>
        [NonSerialized]
        private PropertyChangedEventHandler propertyChanged;

        public event PropertyChangedEventHandler PropertyChanged
        {
            // Lock-free subscribe: build the combined delegate from a snapshot, then publish it
            // only if the field still holds that snapshot; otherwise retry with the value another
            // thread just stored, so no concurrent subscription is lost.
            add
            {
                PropertyChangedEventHandler current = this.propertyChanged;
                PropertyChangedEventHandler original;

                do
                {
                    original = current;
                    PropertyChangedEventHandler combined = (PropertyChangedEventHandler)Delegate.Combine(original, value);
                    // CompareExchange returns the value that was in the field before the call;
                    // equality with the snapshot means the swap happened and the loop ends.
                    current = System.Threading.Interlocked.CompareExchange<PropertyChangedEventHandler>(ref propertyChanged, combined, original);
                } while (current != original);
            }
            // Same retry scheme as add, using Delegate.Remove; removing a handler that is not
            // subscribed leaves the list unchanged.
            remove
            {
                PropertyChangedEventHandler current = this.propertyChanged;
                PropertyChangedEventHandler original;

                do
                {
                    original = current;
                    PropertyChangedEventHandler combined = (PropertyChangedEventHandler)Delegate.Remove(original, value);
                    current = System.Threading.Interlocked.CompareExchange<PropertyChangedEventHandler>(ref propertyChanged, combined, original);
                } while (current != original);
            }
        }
        #endregion

        #region Properties

        /// <summary>
        /// Name of the source
        /// </summary>
        public string Name
        {
            get { return name; }
            set
            {
                RadiationSource dirtyObj = this;

                // Ordinal, case-sensitive check; two nulls also count as equal, so assigning the
                // current value raises no event.
                if (String.Equals(this.name, value, StringComparison.Ordinal))
                    return;

                name = value;                

                dirtyObj.OnPropertyChanged(PropertyChangedArgs.Name);
            }
        }
        /// <summary>
        /// Element symbol
        /// </summary>
        public string Element
        {
            get { return element; }
            set
            {
                RadiationSource dirtyObj = this;

                if (String.Equals(this.element, value, StringComparison.Ordinal))
                    return;

                element = value;              

                dirtyObj.OnPropertyChanged(PropertyChangedArgs.Element);
            }
        }

        /// <summary>
        /// Atomic mass
        /// </summary>
        public double AtomicMass
        {
            get { return atomicMass; }
            set
            {
                RadiationSource dirtyObj = this;

                // Uses exact double equality, so NaN never equals itself and assigning NaN again
                // raises the event each time.
                if (this.atomicMass == value)
                    return;

                atomicMass = value;            

                dirtyObj.OnPropertyChanged(PropertyChangedArgs.AtomicMass);
            }
        }

        /// <summary>
        /// Is an isomer
        /// </summary>
        public bool IsIsomer
        {
            get { return isIsomer; }
            set
            {
                RadiationSource dirtyObj = this;

                if (this.isIsomer == value)
                    return;

                isIsomer = value;                

                // NuclideSuffix is computed from IsIsomer, so bound views of it are told to
                // refresh as well.
                dirtyObj.OnPropertyChanged(PropertyChangedArgs.NuclideSuffix);
                dirtyObj.OnPropertyChanged(PropertyChangedArgs.IsIsomer);


            }
        }

        /// <summary>
        /// The half-life in seconds
        /// </summary>
        public double HalfLife
        {
            get { return halfLife; }
            set
            {
                var dirtyObj = this;

                if (halfLife == value)
                    return;

                halfLife = value;               

                // HalfLifeString has no setter; this notification is the only one raised for it.
                dirtyObj.OnPropertyChanged(PropertyChangedArgs.HalfLifeString);
                dirtyObj.OnPropertyChanged(PropertyChangedArgs.HalfLife);

            }
        }
        
        /// <summary>
        /// Is in equilibrium
        /// </summary>
        public bool IsEquilibrium
        {
            get { return isEquilibrium; }
            set
            {
                if (this.isEquilibrium == value)
                    return;

                var dirtyObj = this;

                isEquilibrium = value;                

                // The suffix gains or loses its "D" with this flag, hence the extra notification.
                dirtyObj.OnPropertyChanged(PropertyChangedArgs.NuclideSuffix);
                dirtyObj.OnPropertyChanged(PropertyChangedArgs.IsEquilibrium);
            }
        }

        /// <summary>
        /// The (discrete) energies emitted as radiation 
        /// </summary>
        public IEnumerable<EnergyLine> EnergyLines
        {
            get { return energyLines; }
            // Only this class or a subclass can assign the lines.
            protected set
            {
                RadiationSource dirtyObj = this;

                // object.Equals falls back to reference equality unless the sequence type
                // overrides Equals, so a new collection with the same lines still counts as a
                // change.
                if (object.Equals(this.energyLines, value))
                    return;

                energyLines = value;               

                dirtyObj.OnPropertyChanged(PropertyChangedArgs.EnergyLines);
            }
        }

        /// <summary>
        /// Represents a basic source whose half-life is too short to be effectively handled.
        /// This means that the source cannot be assigned to be a spectral component.
        /// </summary>
        public bool IsBasic
        {
            get { return isBasic; }
            set
            {
                RadiationSource dirtyObj = this;

                if (this.isBasic == value)
                    return;

                isBasic = value;               

                dirtyObj.OnPropertyChanged(PropertyChangedArgs.IsBasic);
            }
        }

        /// <summary>
        /// True if this instance is user editable
        /// </summary>
        public bool IsUserEditable
        {
            get { return this.isUserEditable; }
            set
            {
                RadiationSource dirtyObj = this;

                if (this.isUserEditable == value)
                    return;

                isUserEditable = value;              

                dirtyObj.OnPropertyChanged(PropertyChangedArgs.IsUserEditable);
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is a noble gas.
        /// </summary>
        public bool IsNobleGas
        {
            get { return isNobleGas; }
            set
            {
                RadiationSource dirtyObj = this;

                if (isNobleGas == value)
                    return;

                isNobleGas = value;              

                dirtyObj.OnPropertyChanged(PropertyChangedArgs.IsNobleGas);
            }
        }

        public bool IsCustom
        {
            get { return isCustom; }
            set
            {
                RadiationSource dirtyObj = this;

                if (isCustom == value)
                    return;

                isCustom = value;               

                dirtyObj.OnPropertyChanged(PropertyChangedArgs.IsCustom);
            }
        }

        /// <summary>The last time the component was modified.</summary>
        public DateTime Modified
        {
            get { return modified; }
            set
            {
                RadiationSource dirtyObj = this;

                // DateTime equality compares ticks only, so a value differing just in Kind is
                // treated as unchanged.
                if (DateTime.Equals(modified, value))
                    return;

                modified = value;               

                dirtyObj.OnPropertyChanged(PropertyChangedArgs.Modified);
            }
        }

        /// <summary>Gets a String representation of the HalfLife value.</summary>
        public string HalfLifeString
        {
            get { return RadiationSource.ConvertHalfLifeToString(this.HalfLife); }
        }

        /// <summary>
        /// Picks the largest unit whose threshold the value is below, then scales and formats with
        /// one decimal in the current culture. Example: 90 s is not below 60 but is below 3600,
        /// giving 90/60 = "1.5 min"; 3e8 s is past one year of 365.242 days (31,556,908.8 s) and
        /// gives "9.5 yr".
        /// </summary>
        public static string ConvertHalfLifeToString(double halfLife)
        {
            const string format = "F1";           
            
            // Zero and negative values also land here; NaN fails every comparison and drops to the
            // final return.
            if (halfLife < 1E-03)
            {
                return "<1 ms";
            }
            if (halfLife < 1)
            {
                return (halfLife*1000.0).ToString(format) + " ms";
            }
            if (halfLife < 60)
            {
                return halfLife.ToString(format) + " s";
            }
            if (halfLife < (60*60))
            {
                return (halfLife/60.0).ToString(format) + " min";
            }
            if (halfLife < (60*60*24))
            {
                return (halfLife/(60.0*60.0)).ToString(format) + " hr";
            }
            // A year here is 365.242 days, the same constant used for the year scaling below.
            if (halfLife < (365.242*60*60*24))
            {
                return (halfLife/(60*60*24)).ToString(format) + " d";
            }
            // Anything from a million years up is not scaled and gets the fixed text.
            if (halfLife <
                (1.0E+06
                 *365.242*60*60*24))
            {
                return (halfLife/(365.242*60*60*24)).ToString(format) + " yr";
            }
            return " >1 Myr";
        }

        #endregion               

        /// <summary>
        /// Initializes a new instance of the <see cref="RadiationSource" /> class.
        /// </summary>
        public RadiationSource()
        {           
            // Assignments run through the setters, but no one can be subscribed yet, so no event
            // is observed. Name and EnergyLines stay null, HalfLife stays 0 and Modified stays at
            // its default.
            this.Element = string.Empty;
            this.AtomicMass = default(double);
            this.IsIsomer = false;
            this.IsEquilibrium = false;
            this.IsBasic = false;
            // The one flag whose starting value differs from the field default.
            this.IsUserEditable = true;
            this.IsNobleGas = false;
        }

        /// <summary>Gets the nuclide suffix.</summary>
        /// <value>The nuclide suffix.</value>
        public string NuclideSuffix {
            get
            {
                // Isomer adds "M" and equilibrium adds "D", in that order: both give "MD", neither
                // gives an empty string.
                string text = string.Empty;
                if (this.IsIsomer)
                {
                    text += "M";
                }
                if (this.IsEquilibrium)
                {
                    text += "D";
                }
                return text;
            }
        }            

        #region IComparable<RadiationSource> Members

        /// <summary>
        /// Implements the (crude) concept of sorting.
        /// </summary>
        /// <param name="other">The RadiationSource to compare to.</param>
        /// <returns>The comparison result</returns>
        public int CompareTo(RadiationSource other)
        {
            // A null other keeps 1, so any instance sorts after null.
            int result = 1;

            if (other != null)
            {              
                // Case-insensitive, culture-sensitive comparison, so "cs" and "Cs" tie and the
                // next key decides. Example: Cs with mass 134 and Cs with mass 137 tie here, and
                // the mass comparison puts 134 first. Name, half-life and energy lines never
                // affect ordering.
                result = string.Compare(this.Element, other.Element, true);

                if (result == 0)
                {
                    result = this.AtomicMass.CompareTo(other.AtomicMass);

                    if (result == 0)
                    {
                        // Boolean comparison orders false before true, so a ground state sorts
                        // before its isomer when the element and mass match.
                        result = this.IsIsomer.CompareTo(other.IsIsomer);

                        if (result == 0)
                        {
                            result = this.IsEquilibrium.CompareTo(other.IsEquilibrium);
                        }
                    }
                }               
            }

            return result;
        }

        #endregion

        #region IComparable Members

        public int CompareTo(object obj)
        {
            // Null is allowed through and reaches the typed overload as null, returning 1; any
            // other type throws.
            if ((obj != null) && !(obj is RadiationSource))
                throw new ArgumentException("RadiationSource.CompareTo called with argument that is not a RadiationSource");

            return this.CompareTo(obj as RadiationSource);
        }
        #endregion

        #region IEquatable<RadiationSource> Members

        // Implement this to make the object type safe
        // and generally satisfy the FxCop Gods (that they may show mercy upon us all)
        bool IEquatable<RadiationSource>.Equals(RadiationSource other)
        {
            // Equality means same element ignoring case, same mass and same two flags; sources
            // with different names or half-lives compare equal. A null other gives 1, so the
            // result is false.
            return this.CompareTo(other) == 0;
        }            

        public override bool Equals(object obj)
        {
            // An object of another type becomes null through the as cast and yields false; it does
            // not throw as CompareTo(object) does.
            return ((IEquatable<RadiationSource>)this).Equals(obj as RadiationSource);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }        

        /// <summary>
        /// Whenever a property changes, raise the PropertyChanged event.
        /// </summary>
        /// <param name="eventArgs">Information about a property that has changed.</param>
        protected void OnPropertyChanged(PropertyChangedEventArgs eventArgs)
        {
            // Reading the field once into a local means an unsubscribe on another thread between
            // the null check and the call cannot cause a null invocation. Handlers run
            // synchronously on the thread that set the property.
            PropertyChangedEventHandler handler = this.propertyChanged;

            if (handler != null)
            {
                handler(this, eventArgs);
            }
        }
              
        #endregion
    }
}
