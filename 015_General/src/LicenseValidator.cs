/*
 * Validates a license key through ProcessDataEx in plmodlop.dll and exposes the resulting flags
 * and counts as read-only properties. The constructor first resets an ExData record to defaults
 * that read as an invalid, expired evaluation, then lets the native call fill it. If the call
 * throws, the error is logged and those defaults stand. Derived properties combine the flags with
 * whether the key equals "evaluation" (ignoring case) to classify the license, and OperationType
 * maps those classes to a numeric code.
 */
using System ;
using System.Runtime.InteropServices ;
using GfiLogging ;

namespace General
{

	//---------------------------------------------------------------------------

	#region Class LicenseValidator

	public class LicenseValidator
	{
		[ DllImport( "plmodlop.dll" ) ]
		private static extern int ProcessDataEx( [ MarshalAs( UnmanagedType.LPStr ) ] string p_strSerial, ref ExData exData ) ;

		[ DllImport( "plmodlop.dll" ) ]
		public static extern int Initialize( [ MarshalAs( UnmanagedType.I4 ) ] int dwevalperiod ) ;

		[ DllImport( "plmodlop.dll" ) ]
		public static extern void Uninitialize( int p_handle ) ;

		#region Properties

		/// <summary>
		/// For an invalid license this returns 0 without calling the native Initialize; otherwise
		/// it passes EvaluationDays (e.g. 30) to Initialize and returns its result.
		/// </summary>
		public int InitializeEx()
		{
			if ( IsValid )
			{
				return Initialize( EvaluationDays ) ;
			}
			else
			{
				return 0 ;
			}
		}

		#endregion

		#region Operations

		/// <summary>
		/// Validation runs only here, so every property reflects the key as it was checked at
		/// construction; the key is kept for the "evaluation" comparisons.
		/// </summary>
		public LicenseValidator( string key )
		{
			this.key = key ;
			this.ValidateLicense( key ) ;
		}

		#endregion

		#region Implementation

		/// <summary>
		/// Passed by ref to ProcessDataEx, so the field order and types form the memory layout the
		/// native code reads and writes; reordering or inserting fields changes what it fills.
		/// </summary>
		private struct ExData
		{
			public bool IsValid ;
			public bool IsExpired ;
			public bool IsEvaluation ;
			public bool IsUnlimited ;
			public bool IsForReseller ;
			public int EvaluationDays ;
			public int ComputersAllowed ;
			public int DaysPassed ;
			public bool HasReportPack ;
			public bool HasNFR ;
		} ;

		/// <summary>
		/// Fields not set here, IsForReseller and HasNFR, keep the false they get from new
		/// ExData().
		/// </summary>
		private void InitializeResult( ref ExData data )
		{
			data = new ExData() ;

			data.IsValid = false ;
			data.IsExpired = true ;
			data.IsEvaluation = true ;
			data.IsUnlimited = false ;
			data.EvaluationDays = -1 ;
			data.ComputersAllowed = -1 ;
			data.DaysPassed = -1 ;
			data.HasReportPack = false ;
		}

		/// <summary>
		/// The int returned by ProcessDataEx is not read; only the fields it writes into exData
		/// count. When the call throws, only the message is logged and exData keeps the
		/// InitializeResult defaults, so IsValid is false and OperationType yields 7.
		/// </summary>
		private void ValidateLicense( string key )
		{
			this.InitializeResult( ref exData ) ;
			try
			{
				LicenseValidator.ProcessDataEx( key, ref exData ) ;
			}
			catch ( Exception e )
			{
				GFILog.LogError( e.Message ) ;
			}
		}

		#endregion

		#region Fields

		private string key;
		private ExData exData;

		#endregion

		#region Properties
		public int EvaluationDays
		{
			get{ return exData.EvaluationDays ; }
		}

		public bool IsExpired
		{
			get{ return exData.IsExpired ; }
		}

		public bool IsValid
		{
			get{ return exData.IsValid ; }
		}

		public bool IsEvaluation
		{
			get{ return exData.IsEvaluation ; }
		}

		public bool IsUnlimited
		{
			get{ return exData.IsUnlimited ; }
		}

		public int ComputersAllowed
		{
			get{ return exData.ComputersAllowed ; }
		}

		public int DaysPassed
		{
			get{ return exData.DaysPassed ; }
		}

		public bool HasReportPack
		{
			get{ return exData.HasReportPack ; }
		}

		/// <summary>
		/// A valid key that is expired or still an evaluation does not count as licensed;
		/// LicensingPage uses this to choose between the nag layout and the plain one.
		/// </summary>
		public bool IsLicensed
		{
			get{ return ( exData.IsValid && !exData.IsExpired && !exData.IsEvaluation ) ; }
		}

		/// <summary>
		/// IsShortEval does not test IsForReseller, so a reseller evaluation whose key is
		/// "evaluation" is classed as a short evaluation here and in OperationType.
		/// </summary>
		public bool IsShortEval
		{
			get{ return ( exData.IsValid && String.Compare( key, "evaluation", true ) == 0 && exData.IsEvaluation && !exData.IsExpired ) ; }
		}

		public bool IsShortEvalExp
		{
			get{ return ( exData.IsValid && String.Compare( key, "evaluation", true ) == 0 && exData.IsEvaluation && exData.IsExpired ) ; }
		}

		public bool IsExtEval
		{
			// Extended evaluations are keys other than "evaluation" that are not for resellers;
			// the reseller checks below ignore the key.
			get{ return ( exData.IsValid && String.Compare( key, "evaluation", true ) != 0 && exData.IsEvaluation && !exData.IsExpired && !exData.IsForReseller ) ; }
		}

		public bool IsExtEvalExp
		{
			get{ return ( exData.IsValid && String.Compare( key, "evaluation", true ) != 0 && exData.IsEvaluation && exData.IsExpired && !exData.IsForReseller ) ; }
		}

		public bool IsResellEval
		{
			get{ return ( exData.IsValid && exData.IsEvaluation && !exData.IsExpired && exData.IsForReseller ) ; }
		}

		public bool IsResellEvalExp
		{
			get{ return ( exData.IsValid && exData.IsEvaluation && exData.IsExpired && exData.IsForReseller ) ; }
		}

		public int OperationType
		{
			// defines the user type
			// 0 = user has a commercial license => hide nagware
			// 1 = short eval about to expire
			// 2 = short eval expired
			// 3 = extended eval about to expire
			// 4 = extended eval expired
			// 5 = reseller eval about to expire
			// 6 = reseller eval expired
			// 7 = invalid license
			get
			{
				// The checks run in order and the first match wins; a valid non-evaluation
				// license, expired or not, matches none and keeps 0. Example: key "EVALUATION",
				// valid, evaluation, expired gives IsShortEval false and IsShortEvalExp true, so
				// 2.
				int retVal = 0 ;

				if ( this.IsShortEval )
					retVal = 1 ;
				else if ( this.IsShortEvalExp )
					retVal = 2 ;
				else if ( this.IsExtEval )
					retVal = 3 ;
				else if ( this.IsExtEvalExp )
					retVal = 4 ;
				else if ( this.IsResellEval )
					retVal = 5 ;
				else if ( this.IsResellEvalExp )
					retVal = 6 ;
				else if ( !this.IsValid )
					retVal = 7 ;

				return ( retVal ) ;
			}
		}
		#endregion
	}

	#endregion

}
