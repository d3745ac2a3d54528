/*
 * Keeps the show/hide state of the optional partner table columns and their widths, backed by a
 * serialization service keyed by ESerializationKeys. The constructor reads one integer bit mask
 * from the AddColumns entry and splits it into a per-column flag dictionary. The Is…Checked
 * properties read and change that dictionary and raise change notifications for bound views. Width
 * properties go straight to their own service entries on every get and set, with no local copy.
 * SaveChanges folds the flags back into one mask, stores it under AddColumns and calls Update on
 * the service.
 */
using System.Runtime.CompilerServices;
using ReactiveUI;
using BuildingBlocks.Services.Serialization;
using AxisInfrastructure.Enums;

namespace AxisInfrastructure.ViewHelpers
{
    public class PartnersTable<SG> : ReactiveObject
        where SG : Enum
    {
        /// <summary>
        /// Source and destination of every persisted value; the column mask and each width sit
        /// under their own key.
        /// </summary>
        private readonly ISerializationService<SG, ESerializationKeys> serializationService;
        /// <summary>
        /// Gets one entry per EAdditionalPartnersTableColumns member in the constructor, so the
        /// indexers in the checkbox properties always find their key; it holds edits until
        /// SaveChanges.
        /// </summary>
        private readonly IDictionary<EAdditionalPartnersTableColumns, bool> additionalColumns;

        public PartnersTable(ISerializationService<SG, ESerializationKeys> serializationService)
        {
            this.serializationService = serializationService;

            additionalColumns = new Dictionary<EAdditionalPartnersTableColumns, bool>();

            // The AddColumns entry is read and parsed again for each enum member; Contains uses
            // int.Parse, so text that is not an integer throws here and construction fails.
            foreach (EAdditionalPartnersTableColumns ac in Enum.GetValues(typeof(EAdditionalPartnersTableColumns)))
                additionalColumns.Add(ac, Contains(serializationService[ESerializationKeys.AddColumns].ParseTo<string>(), ac));
        }

        /// <summary>
        /// Every Is…Checked property follows this pattern: getter and setter touch only the
        /// dictionary, so nothing reaches the service until SaveChanges runs.
        /// </summary>
        public bool IsPrincipalChecked
        {
            get { return additionalColumns[EAdditionalPartnersTableColumns.Principal]; }

            set
            {
                additionalColumns[EAdditionalPartnersTableColumns.Principal] = value;

                // No name is passed; ReactiveUI fills in the calling property's name, so views
                // bound to this property refresh, even when the value did not change.
                this.RaisePropertyChanged();
            }
        }
        
        public bool IsCityChecked
        {
            get { return additionalColumns[EAdditionalPartnersTableColumns.City]; }
            
            set
            {
                additionalColumns[EAdditionalPartnersTableColumns.City] = value;

                this.RaisePropertyChanged();
            }
        }
        
        public bool IsAddressChecked
        {
            get { return additionalColumns[EAdditionalPartnersTableColumns.Address]; }

            set
            {
                additionalColumns[EAdditionalPartnersTableColumns.Address] = value;

                this.RaisePropertyChanged();
            }
        }
        
        public bool IsPhoneChecked
        {
            get { return additionalColumns[EAdditionalPartnersTableColumns.Phone]; }
            
            set
            {
                additionalColumns[EAdditionalPartnersTableColumns.Phone] = value;

                this.RaisePropertyChanged();
            }
        }
        
        public bool IsEMailChecked
        {
            get { return additionalColumns[EAdditionalPartnersTableColumns.EMail]; }
            
            set
            {
                additionalColumns[EAdditionalPartnersTableColumns.EMail] = value;

                this.RaisePropertyChanged();
            }
        }

        public bool IsTaxNumberChecked
        {
            get { return additionalColumns[EAdditionalPartnersTableColumns.TaxNumber]; }
            
            set
            {
                additionalColumns[EAdditionalPartnersTableColumns.TaxNumber] = value;

                this.RaisePropertyChanged();
            }
        }

        public bool IsVATNumberChecked
        {
            get { return additionalColumns[EAdditionalPartnersTableColumns.VATNumber]; }
            
            set
            {
                additionalColumns[EAdditionalPartnersTableColumns.VATNumber] = value;

                this.RaisePropertyChanged();
            }
        }

        public bool IsDiscountCardChecked
        {
            get { return additionalColumns[EAdditionalPartnersTableColumns.DiscountCard]; }
            
            set
            {
                additionalColumns[EAdditionalPartnersTableColumns.DiscountCard] = value;

                this.RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Every width property follows this pattern: each get parses the stored entry anew and
        /// each set writes to it at once, with no change notification raised.
        /// </summary>
        public double PrincipalColumnWidth
        {
            get { return serializationService[ESerializationKeys.ColPrincipalWidth].ParseTo<double>(); }

            set { serializationService[ESerializationKeys.ColPrincipalWidth].SetValue<double>(value); }
        }
        
        public double PhoneColumnWidth
        {
            get { return serializationService[ESerializationKeys.ColPhoneWidth].ParseTo<double>(); }
            
            set { serializationService[ESerializationKeys.ColPhoneWidth].SetValue<double>(value); }
        }
        
        public double CityColumnWidth
        {
            get { return serializationService[ESerializationKeys.ColCityWidth].ParseTo<double>(); }
            
            set { serializationService[ESerializationKeys.ColCityWidth].SetValue<double>(value); }
        }
        
        public double AddressColumnWidth
        {
            get { return serializationService[ESerializationKeys.ColAddressWidth].ParseTo<double>(); }
            
            set { serializationService[ESerializationKeys.ColAddressWidth].SetValue<double>(value); }
        }
        
        public double TaxNumberColumnWidth
        {
            get { return serializationService[ESerializationKeys.ColTaxNumberWidth].ParseTo<double>(); }
            
            set { serializationService[ESerializationKeys.ColTaxNumberWidth].SetValue<double>(value); }
        }
        
        public double VATNumberColumnWidth
        {
            get { return serializationService[ESerializationKeys.ColVATNumberWidth].ParseTo<double>(); }
            
            set { serializationService[ESerializationKeys.ColVATNumberWidth].SetValue<double>(value); }
        }
        
        public double EmailColumnWidth
        {
            get { return serializationService[ESerializationKeys.ColEMailWidth].ParseTo<double>(); }
            
            set { serializationService[ESerializationKeys.ColEMailWidth].SetValue<double>(value); }
        }

        public double DiscountCardColumnWidth
        {
            get { return serializationService[ESerializationKeys.ColDiscountCardWidth].ParseTo<double>(); }
            
            set { serializationService[ESerializationKeys.ColDiscountCardWidth].SetValue<double>(value); }
        }

        public void SaveChanges()
        {
            // Starts with no bits set, so if every column is unchecked the stored mask is 0.
            EAdditionalPartnersTableColumns mask = 0;
            
            foreach (KeyValuePair<EAdditionalPartnersTableColumns, bool> ac in additionalColumns)
            {
                // Example: if only the columns valued 1 and 4 are checked, the mask ends as 5.
                if (ac.Value)
                    mask |= ac.Key;
            }
            
            // Stored as an int so that Contains can read it back with int.Parse when the next
            // instance is built.
            serializationService[ESerializationKeys.AddColumns].SetValue<int>((int)mask);
            
            // Runs last, after the mask entry holds the new value.
            serializationService.Update();
        }

        private bool Contains(string mask, EAdditionalPartnersTableColumns value)
        {
            // Tests one column bit against the stored mask: with stored text "5", a column valued
            // 4 gives 5 & 4 = 4, so true, and one valued 2 gives 0, so false; a member valued 0
            // always yields false.
            return (int.Parse(mask) & (int)value) > 0;
        }
    }
}
