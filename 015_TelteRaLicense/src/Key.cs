namespace TelteRa.License
{
	using System;
	using System.Text;
	using System.Collections.Generic;

	/// <summary>
	/// Class representing a TelteRa software license.
	/// </summary>
	public class Key : IKey
	{
		#region Private/Internal Variables
		private String m_license_string = null;
        /// <summary>
        /// Origin for ExpirationCounter months and ExpirationCounterDays; changing it shifts the
        /// expiration date of every existing key.
        /// </summary>
        private DateTime m_expire_base_date = new DateTime(2006, 1, 1);

        private int m_locale = 0;
        private Product m_product = Product.Undefined;
        private double m_version = 0.0;

        private int m_license_count = 1;
        private Edition m_edition = Edition.Undefined;

		/// <summary>
		/// Base32 alphabet of 32 symbols, one per 5-bit group; the index of a character is its
		/// value. The letters I, O, S and Z are absent because CleanLicenseString maps them to 1,
		/// 0, 5 and 2 before lookup. L and M appear out of order, so reordering this string changes
		/// every encoded key.
		/// </summary>
		private const String valid_letters  = "0123456789ABCDEFGHJKMLNPQRTUVWXY";
        private int m_fingerprint = 0;
        private int m_reserved = 0;

		private ExpirationMethod m_expiration_method = ExpirationMethod.Undefined;
		#endregion

		#region Constructors
		/// <summary>
		/// Creates an empty key.
		/// </summary>
		public Key()
		{
		}

		/// <summary>
		/// Creates a key from a key string.
		/// </summary>
		/// <param name="keyString">The key string.</param>
		public Key(String keyString)
		{
			KeyString = keyString;
		}
		#endregion

		#region Public Properties
		/// <summary>
		/// Gets or sets the key string.
		/// </summary>
		/// <value>The key string.</value>
		public String KeyString 
		{
			get { return GetKeyString(); }
			set 
			{ 
				m_license_string = value;
				ParseLicenseString(m_license_string);
			}
		}

		public String ShortKeyString
		{
			get { return GetShortKeyString(); }
		}

		/// <summary>
		/// Gets or sets the serial number.
		/// </summary>
		/// <value>The serial number.</value>
		public String SerialNumber 
		{
			get { return GetSerialNumber(); }
			set { SetSerialNumber(value); }
       }

		/// <summary>
		/// Gets or sets the implementation version.
		/// </summary>
		/// <value>The implementation version.</value>
        public int ImplementationVersion { get; set; }

        /// <summary>
        /// Gets or sets the part number.
        /// </summary>
        /// <value>The part number.</value>
		public String PartNumber 
		{ 
			get { return GetPartNumber(); }
			set { SetPartNumber(value); }
		}

		/// <summary>
		/// Gets or sets the product.
		/// </summary>
		/// <value>The product.</value>
		public Product Product 
		{ 
			get { return m_product; }
			set 
			{ 
				m_product = value; 
				SyncImplementationVersion();
			}
		}

		/// <summary>
		/// Gets or sets the version.
		/// </summary>
		/// <value>The version.</value>
        public double Version
        {
			get { return m_version; }
			set 
            { 
                m_version = value; 
				SyncImplementationVersion();
			}
		}

        /// <summary>
        /// Gets the major version.
        /// </summary>
		public int MajorVersion
		{
			get { return (int) Version; }
		}

        /// <summary>
        /// Gets the minor version.
        /// </summary>
		public int MinorVersion
		{
			get
			{	
				// Takes the first decimal digit. Because of binary rounding, a version like 5.3
				// can give 52.999…, which truncates to a minor version of 2.
				double versionInTenths = Version * 10;
				return (int) (versionInTenths % 10);
			}
		}

		/// <summary>
		/// Gets or sets the language.
		/// </summary>
		/// <value>The language.</value>
		public Language Language { get; set; }

        /// <summary>
        /// Gets or sets the edition.
        /// </summary>
        /// <value>The edition.</value>
        public Edition Edition 
        { 
            get { return m_edition; }
            set
            {
                m_edition = value;
                SyncImplementationVersion();
            }
        }

        /// <summary>
        /// Gets the edition string.
        /// </summary>
		public String EditionString
		{
			get
			{
				switch (Edition)
				{
                    case Edition.Beta:
                        return "Beta";
                    case Edition.BetaLab:
                        return "Beta Lab";
					case Edition.Commercial:
                    case Edition.CommercialIgnoreOS:
						return "Commercial";
					case Edition.Corporate:
                    case Edition.CorporateNeverLocked:
						return "Corporate";
					case Edition.Educational:
						return "Educational";
					case Edition.Eval:
						return "Evaluation";
                    case Edition.Lab:
					case Edition.LabWithZoo:
						return "Educational Lab License";
					case Edition.NFR:
						return "Not For Resale";
                    case Edition.NFRLab:
                        return "NFR Lab";
					default:
						return "Unknown";
				}
			}
		}

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="Key"/> is locked.
        /// </summary>
        /// <value><c>true</c> if locked; otherwise, <c>false</c>.</value>
        public bool Locked { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="Key"/> is an upgrade.
        /// </summary>
        /// <value><c>true</c> if upgrading; otherwise, <c>false</c>.</value>
        public bool Upgrade { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this key requires validation.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if requires validation; otherwise, <c>false</c>.
        /// </value>
        public bool RequiresValidation { get; set; }

        /// <summary>
        /// Gets or sets the expiration method.
        /// </summary>
        /// <value>The expiration method.</value>
        public ExpirationMethod ExpirationMethod 
        { 
            get { return m_expiration_method; }
            set
            {
                m_expiration_method = value;
                SyncImplementationVersion();
            }
        }

        /// <summary>
        /// Gets or sets the expiration date.
        /// </summary>
        /// <value>The expiration date.</value>
        public DateTime ExpirationDate
        {
            get
            {
                DateTime baseDate = m_expire_base_date;
                baseDate = baseDate.AddMonths(ExpirationCounter);
                // The days field exists only for version 6 and above; earlier keys resolve to the
                // 1st of a month.
                if (ImplementationVersion >= 6)
                {
                    baseDate = baseDate.AddDays(ExpirationCounterDays);
                }
                return baseDate;
            }
            set
            {
                int yearsBetween = value.Year - m_expire_base_date.Year;
                int monthsBetween = value.Month - m_expire_base_date.Month;

                int dayOfMonth = value.Day - m_expire_base_date.Day;

                // HACK: We're still supporting old users with the previous,
                // incorrect, logic.  We want to correct to rely on the exact
                // months between, but prior to resolving this issue, we looked
                // at days.  Now, any date before the expiration date should
                // be considered to expire for the month.. but prior to this change
                // any expiration in August *before* the 6th would expire in July.
                if (dayOfMonth > 0 && ImplementationVersion <= 5)
                    monthsBetween++;

                // Whole months from the 2006-01 base date. For example, 2008-03-10 gives 2*12 + 2
                // = 26; under version 5 and below, day 10 is greater than day 1, so the count is
                // 27.
                ExpirationCounter = (yearsBetween*12) + monthsBetween;
                if (ImplementationVersion >= 6)
                {
                    // *Days* 0 based on input year/month.
                    ExpirationCounterDays = dayOfMonth+1;
                }
            }
        }

        /// <summary>
        /// Gets or sets the sequence number.
        /// </summary>
        /// <value>The sequence number.</value>
        public int SequenceNumber { get; set; }

        /// <summary>
        /// Fingerprints (hopefully) uniquely identifies a machine where this key can be installed.
        /// </summary>
        /// <value>The fingerprint.</value>
        public int Fingerprint
        {
            get
            {
                // Fingerprint value initialized when accessed if not already set.
                if (m_fingerprint == 0)
                    InitializeFingerprint();

                return m_fingerprint;
            }
            set
            {
                m_fingerprint = value;
                SyncImplementationVersion();
                // Versions 5 and above leave Reserved as it is; IsValid accepts zero there.
                if ( ImplementationVersion < 5 )
                    Reserved = Math.Abs(m_fingerprint*m_fingerprint);
            }
        }

        /// <summary>
        /// Gets or sets the reserved value.
        /// Derived from the fingerprint and limited to 12 bits.
        /// </summary>
        /// <value>The reserved value.</value>
        private int Reserved
        {
            get { return m_reserved; }
            // Only 12 bits fit in the key's Reserved field.
            set { m_reserved = value & 0xFFF; }
        }

        /// <summary>
        /// Gets or sets the license count.
        /// </summary>
        /// <value>The license count.</value>
        public int LicenseCount
        {
            get
            {
                return m_license_count;
            }
            set
            {
                // Versions below 3, including 0 after Reset, silently ignore the assignment.
                if (ImplementationVersion == 3)
                {
                    if(value==1 || value==5 || value==10 || value==25)
                        m_license_count = value;
                    else
                        throw new ArgumentOutOfRangeException(
                            String.Format("LicenseCount expected 1, 5, 10, 25; got {0}", value)
                        );
                }
                else if (ImplementationVersion >= 4)
                {
                    if (
                        (value == 1) ||
                        (value == 5) ||
                        (value == 10) ||
                        (value == 25) ||
                        (value == 30) ||
                        (value == 50)
                    )
                        m_license_count = value;
                    else
                        throw new ArgumentOutOfRangeException(
                            String.Format("LicenseCount expected 1, 5, 10, 25, 30, or 50; got {0}", value)
                        );
                }
            }
        }
		#endregion

		#region Public Members

		/// <summary>
		/// Determines whether this instance is a valid key.
		/// </summary>
		/// <returns>
		/// 	<c>true</c> if this instance is valid; otherwise, <c>false</c>.
		/// </returns>
		public bool IsValid()
		{
			bool ret = true;

			// product check
			if (ImplementationVersion == 0)
				ret = false;
			else if (ImplementationVersion > 7)
				ret = false;

			// This narrows the 1..7 check above to versions 4, 5 and 6.
			if (!IsImplementationVersionSupported(ImplementationVersion))
				ret = false;

			if (Language == Language.Undefined ||
				Language == Language.Count)
				ret = false;

			if (Product == Product.Undefined || 
				Product == Product.Count)
				ret = false;

			// The upper bound 127 is stricter in effect than SyncImplementationVersion, which
			// already sets version 0 for anything above 100.
			if (Version == 0 || Version > 127) // 127 = (2^7)-1, 7 bits
				ret = false;

			if (Language == Language.Undefined ||
				Language == Language.Count)
				ret = false;
			
			if (Edition == Edition.Undefined ||
				Edition == Edition.Count)
				ret = false;

			if (ExpirationMethod == ExpirationMethod.Undefined ||
				ExpirationMethod >= ExpirationMethod.Count)
				ret = false;

			// Fixed expiration methods use ExpirationCounter (months)
			if ( ExpirationMethod == ExpirationMethod.FixedDate  ||
				 ExpirationMethod == ExpirationMethod.MonthsFromActivation)
			{
				if (ExpirationCounter == 0 || ExpirationCounter > 511) // 511 = (2^9)-1, 9 bits
					ret = false;

                if (ImplementationVersion >= 6)
                {
                    // New Days checking against full Month expiration.
                    if (ExpirationCounterDays == 0 || ExpirationCounterDays > 31) // 31 = (2^5)-1, 5 bits
                        ret = false;
                }
			}

            // Cannot be zero, and must be within 5 hexadecimal digits.
            if (SequenceNumber == 0 || SequenceNumber > 0xFFFFF) // 20 bits
                ret = false;

			// Cannot be zero, and must be within 4 hexadecimal digits.
            if (Fingerprint == 0 || Fingerprint > 0xFFFE) // 16 bits
				ret = false;

			// Must always be zero.
			if (VendorId != 0)
				ret = false;

			// Reserved value must match fingerprint.
			// CCITT-CRC-32 needs to be 12-bits(4096), apparently.
            uint t = (uint)this.Fingerprint;
            // Unsigned multiplication wraps modulo 2^32 without throwing, so the low 12 bits match
            // the setter's Math.Abs(f*f) & 0xFFF for fingerprints up to 0xFFFE. For example, f = 3
            // gives 9, and f = 0x1000 gives 0.
            uint rReserved = t * t; // VB.NET code was unchecked on this op as well.
            rReserved = rReserved & 0xFFF; // 12 bits
            int tReserved = (int)(Reserved & 0xFFF);
            if (tReserved != rReserved)
            {
                // Preiously calculations with IV5 resulted in the reserved value
                // becoming 0 instead of the Fingerprint*Fingerprint.  So we must
                // allow it to be 0.
                if (ImplementationVersion == 5 && Reserved == 0)
                { }
                else if (ImplementationVersion > 5 && Reserved == 0)
                {
                    // According to the old VB.NET code, later versions also are
                    // ambitious about calculating.              
                }
                else
                    ret = false;
            }

			// A failed check also empties the stored string as a side effect, not just the return
			// value.
			if (!ret)
				m_license_string = String.Empty;

			return ret;
		}

		/// <summary>
		/// Clears all data associated with this instance.
		/// </summary>
		public void Reset()
		{
			// Reset writes ImplementationVersion = 4, but the Product setter on the next line
			// calls SyncImplementationVersion, which sets it back to 0 because Product is
			// Undefined. The Version and Edition setters after it keep it at 0.
			ImplementationVersion = 4; // Version 4 currently latest.
			Product = Product.Undefined;
			Version = 0.0;
			Language = Language.Undefined;

			Edition = Edition.Undefined;
			ExpirationMethod = ExpirationMethod.Undefined;

			Locked = false;
			Upgrade = false;
			RequiresValidation = false;

			ExpirationCounter = 0;
            ExpirationCounterDays = 0;
			Checksum = 0;
			// This runs while ImplementationVersion is 0, so neither branch of the LicenseCount
			// setter matches and the count is not changed.
			LicenseCount = 1;
			SequenceNumber = 0;
            // Assigning zero makes the next read of Fingerprint generate a fresh value, unless
            // ImplementationVersion is below 1.
            Fingerprint = 0;
			Reserved = 0;
		}

		/// <summary>
		/// Determines if an instance of a key "can upgrade" from another.
		/// </summary>
		/// <param name="previousKey"></param>
		/// <returns></returns>
		public bool CanUpgradeFromKey(Key previousKey)
		{
            // Note: on Mac 5.0 installs the product value will incorrectly 
            //       be Product.Rhino. Therefore, we need to treat this case as
            //       Product.MacRhino.
            //       But, there is no "MacRhino 5.0" in this world.. so.. 
            if(Product == Product.MacRhino && Version == 5)
            {
                // A MacRhino 5 key may only upgrade from a key stored as Rhino version 5.
                if(previousKey.Product != Product.Rhino || previousKey.Version != 5)
                    return false;
            }
            else if (Product != previousKey.Product)
				return false;

			// we can't update from an eval or a beta
			if (previousKey.IsBeta || previousKey.IsEval)
				return false;

			// non-lab product, can't upgrade from a non-lab product
			if (IsCommercial || IsEducational)
				if (previousKey.IsLab)
					return false;

			// lab product requires an existing lab product
			if (IsLab)
			{
				// Lab keys also reject commercial and educational previous keys. Keys whose
				// edition is in none of these groups, such as NFR or Preview, pass these checks.
				if (previousKey.IsCommercial)
					return false;
				if (previousKey.IsEducational)
					return false;
			}

			return true;
		}
		#endregion

		#region Private Members

        /// <summary>
        /// Private implementation of getter for the Expiration Counter.
        /// </summary>
        private int ExpirationCounter { get; set; }

        /// <summary>
        /// Private implementation of getter for the Expiration Counter Days (Implementation >= 6)
        /// </summary>
        private int ExpirationCounterDays { get; set; }

        /// <summary>
        /// Vendor ID... unused, value must always be 0 for actually checking.
        /// </summary>
        private int VendorId { get; set; }

        /// <summary>
        /// Private implementation accessor of the Checksum value.
        /// Only used in the Short Key representation.
        /// </summary>
        private int Checksum { get; set; }

		#endregion

        /// <summary>
        /// Initializes the fingerprint using some undefined known to be good value.
        /// </summary>
		void InitializeFingerprint()
		{
			// Need to make sure we know what IV we're (IF we're) using since Fingerprint is a getter too.
			SyncImplementationVersion();

			// Fingerprint stays zero here, so every read retries the sync and the generation.
			if (ImplementationVersion < 1)
				return;

			// Gives us a random *unique* Guid we can calculate a fingerprint from.
			String id = Guid.NewGuid().ToString();

			// The result lies in 0..0xFFFD. A zero result is possible, and in that case the next
			// read of Fingerprint draws again.
			m_fingerprint = Math.Abs((int)CRC.CRC32(id)) % 0xFFFE; // 16 bits
            // CCITT-CRC-32 is 32-bit value so qon't go out of bounds on input value.

            if (ImplementationVersion < 5)
                Reserved = Math.Abs( m_fingerprint*m_fingerprint );
        }

		#region Private Static Utilities
		private static bool IsImplementationVersionSupported(int implementationVersion)
		{
            if (implementationVersion >= 4 && implementationVersion <= 6)
                return true;
            else
			    return false;
		}
		#endregion

		/// <summary>
		/// Synchronizes the implementation version with Rhino and other values.
		/// </summary>
		private void SyncImplementationVersion()
		{
			// Called from many setters, so the result depends on the order in which Product,
			// Version, Edition and ExpirationMethod are assigned; only the last call counts.
			ImplementationVersion = 0; // Invalid
			if (Product == Product.Undefined)
				return; // Invalid

			if (Version == 0 || Version > 100.0)
				return; // Invalid

			// Products not listed below, and listed products outside their version ranges, keep 6.
			ImplementationVersion = 6; // Default version if *valid* information is provided.

			// Special cases
			// Rhino 3/1.1 use IV1... but...
			if (Product == Product.Rhino ||
                Product == Product.Rhino2)
			{
				// IV3 has LicenseCount up to 25.
				if (Version <= 3) 
					ImplementationVersion = 1;
				else if (Version <= 5)
					ImplementationVersion = 4;
                else if (Version == 6)
                {
                    // Rhino 6 defaults to 6 except for Beta editions, which use 4.
                    if(Edition == Edition.Beta ||
                       Edition == Edition.BetaLab)
                       ImplementationVersion = 4;
                }
			}
			else if (Product == Product.Flamingo)
			{
				if (Version <= 1.1)
					ImplementationVersion = 1;
				else if (Version <= 3)
					ImplementationVersion = 4;
			}
			else if (Product == Product.Bongo)
			{
				if (Version == 1)
					ImplementationVersion = 1;
				else if (Version == 2)
					ImplementationVersion = 4;
			}
			else if (Product == Product.Brazil)
			{
				if (Version <= 2) 
					ImplementationVersion = 4;
			}
			else if (Product == Product.AccuRender)
			{
				// IV2 has LicenseCount up to 5.
				if (Version == 4) 
					ImplementationVersion = 2;
				else 
					ImplementationVersion = 4;
			}
			else if (Product == Product.AccuRenderNXT)
			{
				ImplementationVersion = 4;
			}
			else if (Product == Product.Penguin)
			{
				if (Version == 1)
					ImplementationVersion = 1;
				else if (Version == 2)
					ImplementationVersion = 4;
			}
			else if (Product == Product.nXtRenderFarm)
			{
				if (Version == 1)
					ImplementationVersion = 4;
			}
			else if (Product == Product.MacRhino)
			{
				if (Version == 5)
				{
					if(Edition == Edition.Beta ||
					   Edition == Edition.BetaLab)
						ImplementationVersion = 4;
				}
                else
                {
                    ImplementationVersion = 6;
                }
			}
            
            // August 2010 - Fixed expirations start at IV5, but if later versions are required they will use the chosen one.
            if (ExpirationMethod == ExpirationMethod.FixedDate && ImplementationVersion < 5)
                ImplementationVersion = 5;
		}

        /// <summary>
        /// Cleans the license string.
        /// </summary>
        /// <param name="licenseString">The license string to be cleaned.</param>
        /// <returns>Clean license string without no spaces.</returns>
		private String CleanLicenseString(String licenseString)
		{
			String s = licenseString;
			s = s.ToUpper();
			s = s.Replace(" ", String.Empty);
			s = s.Replace("-", String.Empty);
			s = s.Replace("O", "0");
			s = s.Replace("I", "1");
			s = s.Replace("S", "5");
			s = s.Replace("Z", "2");
			return s;
		}

        /// <summary>
        /// Gets the serial number associated with an instance of a key.
        /// </summary>
        /// <returns>A regular key string.</returns>
		private String GetSerialNumber()
		{
			int locked = Locked ? 1 : 0;
			int upgrade = Upgrade ? 1 : 0;
			int requiresvalidation = RequiresValidation ? 1 : 0;
			// For example, Locked with RequiresValidation gives 4|1 = 5.
			int rawStatus = (locked << 2) | (upgrade << 1) | (requiresvalidation);

            String serial = String.Empty;
            if (ImplementationVersion <= 5)
            {
                serial = String.Format("{0}-{1}{2}{3}{4}-{5:00}{6:00}-{7}{8:00}-{9:0000000}-{10:00000}",
                                            ImplementationVersion,
                                            (int)Product,
                                            MajorVersion,
                                            MinorVersion,
                                            rawStatus,
                                            (int)Language,
                                            (int)Edition,
                                            (int)ExpirationMethod,
                                            ExpirationCounter,
                                            SequenceNumber,
                                            Fingerprint);
            }
            else
            {
                // Expiration counter/days only exist if they are required for the method.
                string expir;
                if (ExpirationMethod == ExpirationMethod.NeverExpires)
                    expir = String.Format("{0}", (int)ExpirationMethod);
                else
                    expir = String.Format("{0}{1:000}{2:00}", (int)ExpirationMethod, ExpirationCounter, ExpirationCounterDays);

                serial = String.Format("{0}-{1}{2}{3}{4}-{5:00}{6:00}-{7}-{8}-{9}",
                                            ImplementationVersion,
                                            (int)Product,
                                            MajorVersion,
                                            MinorVersion,
                                            rawStatus,
                                            (int)Language,
                                            (int)Edition,
                                            expir,
                                            SequenceNumber,
                                            Fingerprint);
            }

			// Lab editions don't carry the license count
			if (LicenseCount > 1 && Edition != Edition.BetaLab && 
				Edition != Edition.NFRLab && Edition != Edition.Lab && Edition != Edition.LabWithZoo)
				serial += String.Format("-{0}", LicenseCount);

			return serial;
		}

        /// <summary>
        /// Sets the serial number using a long form key string.
        /// </summary>
        /// <param name="serialNumber">Long form key,</param>
		private void SetSerialNumber(String serialNumber)
		{
			// Set defaults back to undefined/0
			Reset();

			int tokenIndex = 0;
			int fingerprint = 0; 

			// Tokens are positional: version, product/version/status, language/edition,
			// expiration, sequence, fingerprint, and an optional license count.
			String[] tokens = serialNumber.Split(new char[]{'-'});
			for (int i=0; i<tokens.Length; i++, tokenIndex++)
			{
				String token = tokens[i];
				switch(tokenIndex)
				{
					case 0: // IV
                        // A version token of more than one character stops parsing with Reset
                        // defaults, and Fingerprint is not assigned.
                        if (token.Length == 1)
                            this.ImplementationVersion = Int32.Parse(token);
                        else
                            return; // no-op.
                        break;

					case 1:
                        {
                            int idx = 0;

                            if (token.Length < 4) // minimum 4 expected after IV
                                throw new ArgumentException();

                            int prodDigitOne = token[idx] - '0';
                            idx++;

                            // Products can have 1-2 digits?
                            if(token.Length == 5)
                            {
                                prodDigitOne *= 10;
                                prodDigitOne += token[idx] - '0';
                                idx++;
                            }

						    Product = (Product)prodDigitOne;

						    int digitone = token[idx] - '0';
						    idx++;
						    int digittwo = token[idx] - '0';
                            idx++;

						    Version = digitone + digittwo/10.0;

						    // Status bits: 4 = Locked, 2 = Upgrade, 1 = RequiresValidation,
						    // matching rawStatus in GetSerialNumber.
						    int bitmask = token[idx] - '0';
						    Locked = ((0 != (bitmask & 0x4))?true:false);
						    Upgrade = ((0 != (bitmask & 0x2))?true:false);
						    RequiresValidation = ((0 != (bitmask & 0x1))?true:false);
                        }
                        break;

                    case 2:
                        {
                            // lang[2] ed[3] m y
                            if (token.Length < 4) 
                                throw new ArgumentException(); // Bad data.

                            Language = (Language)(((token[0]-'0')*10) + (token[1]-'0'));
                            Edition = (Edition)(((token[2]-'0')*10) + (token[3]-'0'));
                            // Lab editions get 30 seats, which matches the serial format where lab
                            // keys omit the count.
                            if (Edition == Edition.Lab || 
                                Edition == Edition.BetaLab || 
                                Edition == Edition.NFRLab || 
                                Edition == Edition.LabWithZoo)
                                    LicenseCount = 30;
                        }
                        break;

                    case 3: // method,counter*months
                        {
                            ExpirationMethod = (ExpirationMethod)(token[0]-'0');

                            if (ImplementationVersion <= 5)
                            {
                                if(token.Length < 3)
                                    throw new ArgumentException();

                                // For version 5 and below the counter has no fixed width: every
                                // digit after the method digit is the counter.
                                ExpirationCounter = Int32.Parse(token.Substring(1));
                            }
                            else
                            {
                                // Undefined based on previous implementation methods, never expires, or fixed date = counter/days
                                if (ExpirationMethod != ExpirationMethod.NeverExpires)
                                {
                                    if (token.Length < 6)
                                        throw new ArgumentException();

                                    // For version 6 and above the format is fixed: method digit,
                                    // then 3 counter digits, then 2 day digits, for example
                                    // "302615".
                                    ExpirationCounter = Int32.Parse(token.Substring(1, 3));
                                    ExpirationCounterDays = Int32.Parse(token.Substring(4, 2));
                                }
                            }
                        }
                        break;

                    case 4: // sequential #
                        SequenceNumber = Int32.Parse(token);
                        break;

                    case 5: // fingerprint
                        fingerprint = Int32.Parse(token);
                        break;

                    case 6: // license count
                        LicenseCount = Int32.Parse(token);
                        break;
				}
			}

			// The fingerprint is assigned last so that the setter syncs with the final product,
			// version and edition, and derives Reserved for versions below 5.
			Fingerprint = fingerprint;
		}

		/// <summary>Sets the language.</summary>
		/// <param name="language">The language.</param>
		private bool SetLanguage(String language)
		{
            Dictionary<string, Language> languageMap = new Dictionary<string, Language>()
            {
                {"EN", Language.English},
                {"FR", Language.French},
                {"ES", Language.Spanish},
                {"DE", Language.German},
                {"IT", Language.Italian},
                {"JP", Language.Japanese},
                {"JA", Language.Japanese},
                {"TW", Language.ChineseTraditional},
                {"KR", Language.Korean},
                {"KO", Language.Korean},
                {"CZ", Language.Czech},
                {"EU", Language.European},
                {"AS", Language.Asian},
                {"CN", Language.ChineseSimplified},
                {"", Language.English}
            };

			// Throws for input shorter than two characters, so the "" entry in the map is never
			// matched.
			String lang = language.ToUpper().Substring(0,2);

			if (languageMap.ContainsKey(lang))
			{
				Language = languageMap[lang];
				return true;
			}

			return false;
		}

        /// <summary>Sets the edition.</summary>
        /// <param name="edition">The edition.</param>
		private bool SetEdition(String edition)
		{
            Dictionary<string, Edition> editionMap = new Dictionary<string, Edition>()
            {
                {String.Empty, Edition.Commercial},
                {"NFR", Edition.NFR},
                {"E", Edition.Educational},
                {"LAB", Edition.Lab},
                {"PRE", Edition.Preview},
                {"BTA", Edition.Beta},
                {"BLB", Edition.BetaLab},
                {"EVA", Edition.Eval},
                {"NLB", Edition.NFRLab},
            };

			edition = edition.ToUpper();

			if (editionMap.ContainsKey(edition))
			{
				Edition = editionMap[edition];
				return true;
			}

			return false;
		}

        /// <summary>
        /// Gets the license prefix.
        /// For use with the long key string.
        /// </summary>
		private String LicensePrefix
		{
			get
			{
				string format;
                switch(Product)
                {
                    case Product.Rhino:
                    case Product.Rhino2:
                        format = "RH{0}{1}";
                        break;
                    case Product.MacRhino:
                        format = "MR{0}{1}";
                        break;
                    case Product.AccuRender:
                        format = "AR{0}{1}";
                        break;
                    case Product.AccuRenderNXT:
                        format = "NX{0}{1}";
                        break;
                    case Product.Flamingo:
                        format = "FL{0}{1}";
                        break;
                    case Product.Penguin:
                        format = "PE{0}{1}";
                        break;
                    case Product.Bongo:
                        format = "BO{0}{1}";
                        break;
                    case Product.Brazil:
                        format = "BR{0}{1}";
                        break;
                    default:
                        throw new BadLicenseException();
                }

				string edition = string.Format(format, MajorVersion, MinorVersion);

				// they want us to make Beta editions obvious based on the license string
				// so if this is a beta we'll chop off the edition and add 'B'
				if (Edition == Edition.Beta ||
					Edition == Edition.BetaLab)
				{
					// Keeps the two-letter prefix and the major digit, and replaces the minor
					// digit with B; for example, "RH50" becomes "RH5B". This requires a
					// single-digit major version.
					edition = edition.Substring(0, 3) + "B";
				}

				return edition;
			}
		}

		private String ProductInitial
		{
			get
			{
                switch (Product)
                {
                    case Product.Rhino:
                    case Product.Rhino2:
                        return "R";
                    case Product.MacRhino:
                        return "MR";
                    case Product.AccuRender:
                        return "A";
                    case Product.AccuRenderNXT:
                        return "NX";
                    case Product.nXtRenderFarm:
                        return "XF";
                    case Product.Flamingo:
                        return "F";
                    case Product.Penguin:
                        return "P";
                    case Product.Bongo:
                        return "B";
                    case Product.Brazil:
                        return "BR";
                    default:
                        throw new BadLicenseException();
                }
			}
		}

		private bool IsLab
		{
			get
			{
                if (Edition == Edition.BetaLab || Edition == Edition.Lab || Edition == Edition.LabWithZoo || Edition == Edition.NFRLab)
					return true;

                return false;
			}
		}

		private bool IsEducational
		{
			get
			{
				if (Edition == Edition.Educational)
					return true;

				return false;
			}
		}

		private bool IsEval
		{
			get
			{
				if (Edition == Edition.Eval)
					return true;

				return false;
			}
		}

		private bool IsCommercial
		{
			get
			{
				if (Edition == Edition.Commercial ||
					Edition == Edition.CommercialIgnoreOS ||
                    Edition == Edition.Corporate ||
                    Edition == Edition.CorporateNeverLocked)
					return true;

                return false;
			}
		}

		private bool IsBeta
		{
			get
			{
				if (Edition == Edition.Beta ||
					Edition == Edition.BetaLab)
					return true;

				return false;
			}
		}

        /// <summary>
        /// Gets a Short (20 digit, no formatting) key string.  Internal use only.
        /// </summary>
		internal String GetShortKeyString()
		{
			BinaryKey binary_key = new BinaryKey(ImplementationVersion);

			binary_key.Set(FieldName.ImplementationVersion, ImplementationVersion);
            binary_key.Set(FieldName.Product, (int)Product);
			binary_key.Set(FieldName.Version, (int)(Version * 10));
			binary_key.Set(FieldName.RequiresValidation, RequiresValidation);
			binary_key.Set(FieldName.Locked, Locked);
			binary_key.Set(FieldName.Upgrade, Upgrade);
			binary_key.Set(FieldName.Edition, (int)Edition);
			binary_key.Set(FieldName.Language, (int)Language);
			binary_key.Set(FieldName.ExpirationMethod, (int)ExpirationMethod);
			binary_key.Set(FieldName.ExpirationCounter, ExpirationCounter);
            if (ImplementationVersion >= 6)
            {
                binary_key.Set(FieldName.ExpirationCounterDays, ExpirationCounterDays);
            }
			binary_key.Set(FieldName.SequenceNumber, SequenceNumber);
			binary_key.Set(FieldName.Fingerprint, Fingerprint);
			binary_key.Set(FieldName.VendorId, VendorId);

			// Cleanup later with Implementation Version abstraction
			if (ImplementationVersion == 3)
			{
				switch(LicenseCount)
				{
					case 1:
						if (IsLab)
							binary_key.Set(FieldName.LicenseCount, 3);
						else
							binary_key.Set(FieldName.LicenseCount, 0);
						break;
					case 5:
						binary_key.Set(FieldName.LicenseCount, 1);
						break;
					case 10:
						binary_key.Set(FieldName.LicenseCount, 2);
						break;
					case 25:
						binary_key.Set(FieldName.LicenseCount, 3);
						break;
					default:
						throw new ArgumentOutOfRangeException(String.Format("LicenseCount expected 1, 5, 10, or 25; got {0}", LicenseCount));
				}
			}
			else if (ImplementationVersion >= 4)
			{
				switch(LicenseCount)
				{
					case 1:
						if (IsLab)
							binary_key.Set(FieldName.LicenseCount, 4);
						else
							binary_key.Set(FieldName.LicenseCount, 0);
						break;
					case 5:
						binary_key.Set(FieldName.LicenseCount, 1);
						break;
					case 10:
						binary_key.Set(FieldName.LicenseCount, 2);
						break;
					case 25:
						binary_key.Set(FieldName.LicenseCount, 3);
						break;
                    case 30:
						binary_key.Set(FieldName.LicenseCount, 4);
						break;
					case 50:
						binary_key.Set(FieldName.LicenseCount, 5);
						break;
					default:
						throw new ArgumentOutOfRangeException(String.Format("LicenseCount expected 1, 5, 10, 25, 30, or 50; got {0}", LicenseCount));
				}
			}

			// Set checksum and prepare string
            binary_key.Set(FieldName.Reserved, (int)Reserved);
			// Scramble runs after all fields, including Reserved, are set, and before the checksum
			// is written. The checksum is computed over the scrambled bits while the checksum
			// field is still zero, so a checksum set earlier would be covered by its own
			// calculation.
			binary_key.Scramble();
            // Checksum should be calculated with implementation version AND None for
            // the checksum bits... therefore we don't actually set the value until
            // after scrambling.
            binary_key.Set(FieldName.Checksum, (int)binary_key.CalculateChecksum(this.ImplementationVersion));

			// Create the base short key string
			StringBuilder sb = new StringBuilder();
			// 20 characters of 5 bits each cover the 100-bit key.
			for (int i = 0; i < 20; i++)
			{
				int valid_letter_index = binary_key.GetInt(i * 5, 5);
				char c = valid_letters[valid_letter_index];
				sb.Append(c);
			}

			return sb.ToString();
		}

        /// <summary>
        /// Generates a long-form key string.
        /// </summary>
		private String GetKeyString()
		{
			StringBuilder sb = new StringBuilder();

			String temp = LicensePrefix + GetShortKeyString();

			// The 4-character prefix plus 20 characters makes 24, which splits into six groups of
			// 4. A prefix of any other length, for example a two-digit major version, throws here.
			if (temp.Length % 4 != 0)
				throw new BadLicenseException();

			// Re-added 4 segment blocks, delimited by '-'
			for (int i = 0; i < temp.Length; i += 4)
			{
				if (sb.Length > 0)
					sb.Append("-");

				sb.Append(temp.Substring(i, 4));
			}

			return sb.ToString();
		}

        /// <summary>
        /// Parses a long-form or short-form key string to instance data of a Key.
        /// </summary>
        /// <param name="licenseString">A valid key string.</param>
        private void ParseLicenseString(String licenseString)
        {
            // Null, empty or whitespace-only input throws before any cleaning.
            if (String.IsNullOrWhiteSpace(licenseString))
                throw new BadKeyException();

            BinaryKey binary_key = new BinaryKey(0);
            licenseString = CleanLicenseString(licenseString);

            // A 24 character key starts with a 4 character product prefix, so chuck it.
            if (licenseString.Length == 24)
                licenseString = licenseString.Substring(4);

            // Must be able to represent the 100 bit field with Base32 encoding.
            if (licenseString.Length != 20)
                throw new BadKeyException();

            // Explicitly do not allow the following versions we've long-discontinued support for.
            // RhinoJP and the CASNX stuff were of the installer from Feb 2007, mistakenly included
            // newer serialization calculations and probably aren't even a valid feature to be maintained.
            // In addition, we end up with a long-form key that isn't exactly the same either and
            // thus a lot of subsequent unneccessary checks for those types of keys.
            if (licenseString.StartsWith("AR4", StringComparison.Ordinal)
                || licenseString.StartsWith("BR2", StringComparison.Ordinal)
                || licenseString.StartsWith("PE2", StringComparison.Ordinal))
                    throw new BadKeyException();

            for (int i = 0; i < licenseString.Length; i++)
            {
                int valid_letter_index = valid_letters.IndexOf(licenseString[i]);

                // Mapping problem with this newer encoding.
                if (valid_letter_index < 0)
                    throw new BadKeyException();

                binary_key.Set(i * 5, 5, valid_letter_index);
            }

            // The same Scramble call runs here on decode, to undo the Scramble done in
            // GetShortKeyString; fields can only be read after it.
            binary_key.Scramble();

            ImplementationVersion = binary_key.Get(FieldName.ImplementationVersion);
            // Only implementation version 4 and above decode from a short key; IsValid later
            // limits accepted keys to versions 4 through 6.
            if (ImplementationVersion < 4)
                throw new BadKeyException();

			// Have to do this before the checksum comparison.
            binary_key.SetImplementationVersion(ImplementationVersion);

            Product = (Product)binary_key.Get(FieldName.Product);
            Version = (double)binary_key.Get(FieldName.Version)/10.0;
            RequiresValidation = binary_key.GetBool(FieldName.RequiresValidation);
            Locked = binary_key.GetBool(FieldName.Locked);
            Upgrade = binary_key.GetBool(FieldName.Upgrade);
            Edition = (Edition)binary_key.Get(FieldName.Edition);
            Language = (Language)binary_key.Get(FieldName.Language);
            ExpirationMethod = (ExpirationMethod)binary_key.Get(FieldName.ExpirationMethod);
            ExpirationCounter = binary_key.Get(FieldName.ExpirationCounter);
            if (ImplementationVersion >= 6)
            {
                ExpirationCounterDays = binary_key.Get(FieldName.ExpirationCounterDays);
            }
            SequenceNumber = binary_key.Get(FieldName.SequenceNumber);
            // The Fingerprint setter recomputes Reserved for versions below 5; Reserved is read
            // from the key afterwards, so the stored value overwrites that result.
            Fingerprint = binary_key.Get(FieldName.Fingerprint);
            VendorId = binary_key.Get(FieldName.VendorId);
            int serializedLicenseCount = binary_key.Get(FieldName.LicenseCount);
            // Only versions 3 and 4 map the serialized count back to seats. For versions 5 and 6
            // LicenseCount keeps the value from before the parse, which is 1 for a new Key.
            // Encoding for version 4 and above uses the 0–5 table in GetShortKeyString.
            switch (ImplementationVersion)
            {
                case 3:
                    switch (serializedLicenseCount)
                    {
                        case 0:
                            LicenseCount = 1;
                            break;
                        case 1:
                            LicenseCount = 5;
                            break;
                        case 2:
                            LicenseCount = 10;
                            break;
                        case 3:
                            LicenseCount = 25;
                            break;
                        default:
                            LicenseCount = 1;
                            break;
                    }
                    break;

                case 4:
                    switch (serializedLicenseCount)
                    {
                        case 0:
                            LicenseCount = 1;
                            break;
                        case 1:
                            LicenseCount = 5;
                            break;
                        case 2:
                            LicenseCount = 10;
                            break;
                        case 3:
                            LicenseCount = 25;
                            break;
                        case 4:
                            LicenseCount = 30;
                            break;
                        case 5:
                            LicenseCount = 50;
                            break;
                        default:
                            LicenseCount = 1;
                            break;
                    }
                    break;
            }
            Reserved = binary_key.Get(FieldName.Reserved);
            Checksum = binary_key.Get(FieldName.Checksum);
                
            // IsValid clears m_license_string on failure, so a rejected key never keeps the
            // rejected string.
            if (!IsValid())
                throw new BadKeyException();
        }

		/// <summary>
		/// Converts a Edition enum to a string abbreviation
		/// </summary>
		private String GetEditionAbbreviation()
		{
			// We have 1.0, 1.1, 2.0 license keys which don't have historically valid data
			if (((Product == Product.Rhino || Product == Product.Rhino2) && Version < 3) ||
				((Product == Product.Flamingo) && Version < 1.1))
			{
				switch (Edition)
				{
					case Edition.Commercial: return String.Empty;
					case Edition.CommercialIgnoreOS: return "ASULO";
					case Edition.NFR: return "NFR";
					case Edition.NFRLab: 
                        if(Product == Product.Rhino || Product == Product.Rhino2)
						    return "NFRLAB";
                        else
                            return "NLB";
					case Edition.Educational: return "E";
					case Edition.Lab: return "LAB";
					case Edition.Preview: return "PRE";
					case Edition.Beta: return "BETA";
					case Edition.BetaLab: return "BETALAB";
					case Edition.Eval: return "EVALU";
					case Edition.Corporate: 
                        if(Product == Product.Rhino || Product == Product.Rhino2)
						    return "CORP";
                        else
                            return "CRP";
					case Edition.CorporateNeverLocked: return "CORP2";
					case Edition.LabWithZoo: return "LABZOO";
					case Edition.RolandDGA: return "OE1";
				}
			}
			else
			{
				switch (Edition)
				{
					case Edition.Commercial: return String.Empty;
					case Edition.CommercialIgnoreOS: return "ASU";
					case Edition.NFR: return "NFR";
					case Edition.NFRLab: return "NLB";
					case Edition.Educational: return "E";
					case Edition.Lab: return "LAB";
					case Edition.Preview: return "PRE";
					case Edition.Beta: return "BTA";
					case Edition.BetaLab: return "BLB";
					case Edition.Eval: return "EVA";
					case Edition.Corporate: return "CRP";
					case Edition.CorporateNeverLocked: return "CR2";
					case Edition.LabWithZoo: return "LBZ";
					case Edition.RolandDGA: return "OE1";
				}
			}

			return "Undefined";
		}

		/// <summary>
		/// Converts a Language enum to a string abbreviation
		/// </summary>
		/// <exception cref="BadLicenseException">Language not handled</exception>
		private String GetLanguageAbbreviation()
		{
			switch (Language)
			{
				case Language.Spanish: return "ES";
				case Language.German: return "DE";
				case Language.Italian: return "IT";
				case Language.French: return "FR";
				case Language.English: return "EN";
                case Language.Japanese:
                    // PartNumbers with IV less than 2 all used JP instead of JA.
					if (ImplementationVersion < 2)
                    {
						if (Product == Product.Rhino || Product == Product.Rhino2)
						{	                                
							if (Version < 3)
								return "JP";
						}
                    }
					return "JA";
                case Language.ChineseTraditional:
                    // PartNumbers with IV less than 2 all used TC instead of TW
					if (ImplementationVersion < 2)
                    {
						if (Product == Product.Rhino || Product == Product.Rhino2)
							return "TC";
                    }
					return "TW";
                case Language.ChineseSimplified: return "CN";
				case Language.Korean: return "KO";
				case Language.Czech: return "CZ";
				case Language.European: return "EU";
				case Language.Asian: return "AS";
				case Language.Neutral:
					// Historically, Rhino always used neutral, AccuRender up to 4.x
					if ((Product == Product.Rhino && (Version >= 4)) ||
						(Product == Product.AccuRender && (Version >= 5)) ||
						(Product == Product.MacRhino) ||
						(Product == Product.Bongo && (Version >= 2)))
						return String.Empty;
					else
						return "WW";
			}

			throw new BadLicenseException();
		}

		/// <summary>
		/// Creates a part number from the key
		/// </summary>
		/// <returns>PartNumber</returns>
		/// <remarks>Final format is: P(U)(X)-(L)(R)-DD(DD), ex. R4-EN, R4UL-CRPWW, RU-CRPA, RUL-EDU</remarks>
		private String GetPartNumber()
		{
			StringBuilder sb = new StringBuilder();
			sb.Append(ProductInitial);

			string version = string.Format("{0}{1}", MajorVersion, MinorVersion);

			// Flamingo 1.0 part numbers use 11 as their version
			if (Product == Product.Flamingo && Version == 1)
				version = "11";

			sb.Append(version);

			if (Upgrade)
			{
				if (Product == Product.MacRhino && Version == 5)
					sb.Append("P");
				else
					sb.Append("U");
			}

			if (ExpirationMethod == ExpirationMethod.FixedDate)
				sb.Append("X");

			sb.Append("-");
			sb.Append( GetEditionAbbreviation() );

			if (Locked)
			{
				if ((Product == Product.Rhino) && (Version < 3) && (Language == Language.Japanese))
					;	// don't do anything
				else
					sb.Append("L");
			}

			if (RequiresValidation)
			{
				if ((Product == Product.Rhino) && (Version >= 4))
					;	// don't do anything
				else
					sb.Append("A");
			}

			sb.Append("-");
			if (ImplementationVersion >= 3)
			{
				if (Language != Language.English)
					sb.Append( GetLanguageAbbreviation() );
			}
			else if (ImplementationVersion == 2)
			{
				if (Language == Language.English)
					sb.Append("WW");
				else
					sb.Append( GetLanguageAbbreviation() );
			}
			else if (ImplementationVersion == 1)
			{
				if (Product == Product.Bongo && Language == Language.English)
					sb.Append("WW");
				else if (Product == Product.Flamingo && Language == Language.English)
					sb.Append("EN");
				else if (Product == Product.Penguin && Language == Language.English)
					sb.Append("EN");
				else if (Product == Product.Rhino && Version>=3 && Language == Language.English)
					sb.Append("EN");
			}

			string edition = sb.ToString();
			// Empty edition and language segments would leave doubled or trailing dashes. For
			// example, "R40-" plus "-" becomes "R40--", then "R40-", then "R40".
			edition = edition.Replace("--", "-");
			edition = edition.TrimEnd(new Char[]{'-'}); // remove trailing -
			return edition;
		}

		private void SetPartNumber (String value)
		{
			String pn = value.ToUpper();

			Reset();
			ExpirationMethod = ExpirationMethod.NeverExpires; //until we see X(expiration date)

			// From here on pn is consumed from the front and then from the end; each branch trims
			// what it recognised.
			int index = 1; // start pos after first letter
			if (pn[0] == 'R')
				Product = Product.Rhino;
			else if (pn[0] == 'M')
			{
				if (pn[1] == 'R')
				{
					Product = Product.MacRhino;
					index = 2; // start pos after first character
				}
				else
					throw new ArgumentException();
			}
			else if (pn[0] == 'P')
				Product = Product.Penguin;
			else if (pn[0] == 'F')
				Product = Product.Flamingo;
			else if (pn[0] == 'B')
			{
				if (pn[1] == 'R')
				{
					Product = Product.Brazil;
					index = 2; // start pos after first character
				}
				else
					Product = Product.Bongo;
			}
			else if (pn[0] == 'A')
				Product = Product.AccuRender;
			else if (pn[0] == 'N')
			{
				if (pn[1] == 'X')
				{
					Product = Product.AccuRenderNXT;
					index = 2; // start pos after first character
				}
				else
					throw new ArgumentException();
			}
			else if (pn[0] == 'X')
			{
				if (pn[1] == 'F')
				{
					Product = Product.nXtRenderFarm;
					index = 2; // start pos after first character
				}
				else
					throw new ArgumentException();
			}
			else
				throw new ArgumentException();

			pn = pn.Substring(index);
			int digitone = Int32.Parse(pn.Substring(0,1));
			int digittwo = Int32.Parse(pn.Substring(1,1));
			// Two digits give a major.minor version; for example, "50" gives 5.0.
			Version = ((digitone*10)+digittwo)/10.0;

			pn = pn.Substring(2);
			if (pn.Length > 0)
			{
				if (pn.Substring(0,1) == "U" || pn.Substring(0,1) == "P")
				{
					Upgrade = true;
					pn = pn.Substring(1);
				}
			}

			if (pn.Length > 1 && pn.Substring (0,1) == "X")
			{
				ExpirationMethod = ExpirationMethod.FixedDate;
				// The part number carries no date, so a fixed placeholder is set; the
				// ExpirationDate setter reads ImplementationVersion, which depends on what was
				// already assigned.
				ExpirationDate = new DateTime(2008, 1, 1, 0, 0, 0);

				pn = pn.Substring(1);
			}

			if (pn.Length > 1 && pn[0] == '-')
				pn = pn.Substring(1);

			// Rhino1 & Flamingo 1.1: no language specified, default to English
			if ((Product == Product.Rhino && Version < 2)	||
				(Product == Product.Flamingo && Version <= 1.2))
			{
				if (pn.Length > 2 && 
					(pn.EndsWith("JP") || pn.EndsWith("JA")))
				{
					Language = Language.Japanese;
					Locked = true;
					// Removes the language and the character in front of it, which is assumed to
					// be a separator.
					pn = pn.Substring(0, pn.Length - 3);
				}
				else if (pn.Length > 2 && pn.EndsWith("EN"))
				{
					Language = Language.English;
					pn = pn.Substring(0, pn.Length - 3);
				}
				else
					// In Rhino1, there is no possibility for a non-English, non-Japanese key, so give English.
					Language = Language.English;
			}
			// 1.2: language is at end of partnumber, EN and JA are valid but some weird stuff might make it through
			else if ((Product == Product.Rhino && Version >= 4) ||
					 (Product == Product.Penguin && Version >= 2) ||
					 (Product == Product.Flamingo && Version >= 2) ||
					 (Product == Product.MacRhino || Product >= Product.BJ))
			{
				// NFRs have a one char language behind the E
				if (pn.Length >= 3 && !pn.EndsWith("NFR"))
					Language = Language.English;
				else if (pn.Length > 2 && SetLanguage(pn.Substring(pn.Length - 2)))
					pn = pn.Substring(0, pn.Length - 2);
				else
					Language = Language.English;
			}
			else if (Product == Product.AccuRender && Version >= 5)
				Language = Language.Neutral;
			// default to English if no language is found
			else if (pn.Length > 2 && SetLanguage(pn.Substring(pn.Length - 2)))
				pn = pn.Substring(0, pn.Length - 2);

			if (pn.EndsWith("-"))
				pn = pn.Substring(0, pn.Length - 1);

			// ImplementationVersion here comes from the last setter-driven sync, and Reset leaves
			// it at 0 before that.
			if (Product == Product.Rhino && ImplementationVersion < 4 && pn.EndsWith("A"))
			{
				RequiresValidation = true;
				pn = pn.Substring(0, pn.Length - 1);
			}

			if (pn.EndsWith("L"))
			{
				Locked = true;
				pn = pn.Substring(0, pn.Length - 1);
			}

			if (String.IsNullOrWhiteSpace(pn))
				Edition = Edition.Commercial;
			else if (!SetEdition(pn))
				Edition = Edition.Undefined;

			// Implementation Version now calculated by getter.
			SyncImplementationVersion();
		}
	}
}
