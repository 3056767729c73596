/*
 * Converts account-setup data returned by the web service into the in-house LTAccountAccessType
 * model, and forwards AccountSetup1 requests to the service. LTAccountSetup1 maps the local
 * account-type enum to the web-service enum by name, then calls AccountSetup.AccountSetup1, which
 * fills the AccountAccessType array. ConvertWebService takes such an array and copies each entry
 * into Output, together with its account types, setup parameters, setup fields and FAQ entries.
 * Conversion failures are caught, logged, and reported as false.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Rendazo.LetsTrade.Types.PropertyTypes;
using Rendazo.LetsTrade.ServerAdapter.LTWebservice;
using Rendazo.LetsTrade.ServerAdapter;

namespace Rendazo.LetsTrade
{
	public  class LTWebServiceAdapter
	{
		/// <summary>
		/// Created with ConfiguredLoggers.None. ConvertWebService writes caught exception messages
		/// to it through Info.
		/// </summary>
		private Rendazo.LetsTrade.LTLogger m_Logger = new LTLogger(LTLogger.ConfiguredLoggers.None);

		#region AccountSetup1
			/// <summary>
			/// Konvertiert einen Importierten Setup in die Hausinterne Struktur
			/// </summary>
			public bool ConvertWebService(ref LTAccountSetupData Output, AccountAccessType[] AvailableAccessTypes)
			{
				bool retBool = true;
				// The list is replaced before the loop, so any access types already in Output are
				// discarded. If conversion throws partway, Output keeps only the entries finished
				// before the failure.
				Output.AccountSetup1AccessTypes = new List<LTAccountAccessType>();
				
				// Any exception, including the NullReferenceException from iterating a null
				// AvailableAccessTypes, is caught below and turns the result into false.
				try
				{
					foreach (AccountAccessType accessType in AvailableAccessTypes)
					{
						LTAccountAccessType LTType = new LTAccountAccessType();
						LTType.Bezeichnung = accessType.Bezeichnung;
						LTType.Priority = accessType.Priority;
						LTType.Schnittstellenversion = accessType.Schnittstellenversion;
						LTType._Schnittstelle = accessType.Schnittstelle.ToString();
						
						LTType.Kontotypen = new List<LTAccountType>();
						if (accessType.Kontotypen != null && accessType.Kontotypen.Length > 0)
						{
							foreach (AccountType myType in accessType.Kontotypen)
							{
								// Matches by enum name. A web-service value is added as the
								// LTAccountType whose name is the same, and break stops at the
								// first hit. A value with no same-named local member is silently
								// dropped.
								foreach (LTAccountType AccountType in Enum.GetValues(typeof(LTAccountType)))
								{
									if (AccountType.ToString() == myType.ToString())
									{
										LTType.Kontotypen.Add(AccountType);
										break;
									}
								}
							}
						}
						
						LTType.AccountSetupParameters = new List<LTAccountAccessType.LTAccountSetupParameter>();
						if (accessType.AccountSetupParameters != null && accessType.AccountSetupParameters.Length > 0)
						{
							foreach (AccountSetupParameter AccountSetupParameter in accessType.AccountSetupParameters)
							{
								LTAccountAccessType.LTAccountSetupParameter LTModell = new LTAccountAccessType.LTAccountSetupParameter();
								LTModell.FieldRule = AccountSetupParameter.FieldRule;
								LTModell.MaxLength = AccountSetupParameter.MaxLength;
								LTModell.MinLength = AccountSetupParameter.MinLength;
								LTModell.Name = AccountSetupParameter.Name;
								LTModell.Optional = AccountSetupParameter.Optional;
								// Every parameter type other than Integer is mapped to String.
								if (AccountSetupParameter.Type == ParameterType.Integer)
								{
									LTModell.Type = LTAccountAccessType.LTParameterType.Integer;
								}
								else
								{
									LTModell.Type = LTAccountAccessType.LTParameterType.String;
								}
								LTModell.ID = AccountSetupParameter.ID;
								
								// The URL is taken from the FieldRule text. IsNullOrEmpty means
								// the first URL parameter with a non-empty rule wins; later ones
								// are still added to the list but don't overwrite it.
								if (LTModell.ID == Synonyms.PARAMETER_URL && string.IsNullOrEmpty(LTType.URL))
								{
									LTType.URL = LTModell.FieldRule;
								}
								
								if (LTModell.ID == Synonyms.PARAMETER_PIN_BEZEICHNUNG && string.IsNullOrEmpty(LTType.PINBezeichnung))
								{
									LTType.PINBezeichnung = LTModell.FieldRule;
								}
								
								LTType.AccountSetupParameters.Add(LTModell);
							}
						}
						
						LTType.AccountSetupFields = new List<LTAccountAccessType.LTAccountSetupField>();
						if (accessType.AccountSetupFields != null && accessType.AccountSetupFields.Length > 0)
						{
							foreach (AccountSetupField AccountSetupFields in accessType.AccountSetupFields)
							{
								LTAccountAccessType.LTAccountSetupField LTModell_Fields = new LTAccountAccessType.LTAccountSetupField();
								LTModell_Fields.DefaultValue = AccountSetupFields.DefaultValue;
								LTModell_Fields.FieldExpression = AccountSetupFields.FieldExpression;
								LTModell_Fields.FieldFAQ = new List<LTAccountAccessType.LTFAQ>();
								// Only null is checked here. An empty FAQ array just loops zero
								// times and leaves an empty list.
								if (AccountSetupFields.FieldFAQ != null)
								{
									foreach (FAQ f in AccountSetupFields.FieldFAQ)
									{
										LTAccountAccessType.LTFAQ d = new LTAccountAccessType.LTFAQ();
										d.Header = f.Header;
										d.Text = f.Text;
										LTModell_Fields.FieldFAQ.Add(d);
									}
								}
								LTModell_Fields.HelptextLong = AccountSetupFields.HelptextLong;
								LTModell_Fields.HelptextShort = AccountSetupFields.HelptextShort;
								LTModell_Fields.ID = AccountSetupFields.ID;
								LTModell_Fields.MaxLength = AccountSetupFields.MaxLength;
								LTModell_Fields.MinLength = AccountSetupFields.MinLength;
								LTModell_Fields.Name = AccountSetupFields.Name;
								LTModell_Fields.OnNotMatch = AccountSetupFields.OnNotMatch;
								LTModell_Fields.Optional = AccountSetupFields.Optional;
								if (AccountSetupFields.Type == ParameterType.Integer)
								{
									LTModell_Fields.Type = LTAccountAccessType.LTParameterType.Integer;
								}
								else
								{
									LTModell_Fields.Type = LTAccountAccessType.LTParameterType.String;
								}
								LTType.AccountSetupFields.Add(LTModell_Fields);
							}
						}


						LTType.AccessTypeFAQ = new List<LTAccountAccessType.LTFAQ>();
						if (accessType.AccessTypeFAQ != null && accessType.AccessTypeFAQ.Length > 0)
						{
							foreach (FAQ f in accessType.AccessTypeFAQ)
							{
								LTAccountAccessType.LTFAQ d = new LTAccountAccessType.LTFAQ();
								d.Header = f.Header;
								d.Text = f.Text;
								LTType.AccessTypeFAQ.Add(d);
							}
						}
						
						Output.AccountSetup1AccessTypes.Add(LTType);
					}
				}
				catch (Exception ex)
				{
					retBool = false;
					// The log entry is the exception message followed by the current method's name
					// from reflection.
					m_Logger.Info(ex.Message + MethodBase.GetCurrentMethod());
				}
				return retBool;
			}
			
			/// <summary>
			/// AccountSetup1
			/// </summary>
			public bool LTAccountSetup1(LTAccountType KontoTyp, string BLZ, string Land, string Sprache, ServerProperties ServerProperties, out AccountAccessType[] Zugangsarten, out string ErrorMessage, out bool BankInformationInDB)
			{
				Zugangsarten = null;
				// Convert can throw before the service is reached, and nothing here catches that
				// exception. The Zugangsarten = null line above is overwritten, because the array
				// is passed on as an out argument.
				return AccountSetup.AccountSetup1(BLZ, Land, Sprache, Convert(KontoTyp), ServerProperties, out Zugangsarten, out ErrorMessage, out BankInformationInDB);
			}
			
			/// <summary>
			/// Konvertiert die lokalen Enums in die Entsprechenden Enums des Webservices
			/// </summary>
			/// <param name="value">LTAccountType</param>
			/// <returns>Enums Anpassen</returns>
			private AccountType Convert(LTAccountType value)
			{
				// Enum.Parse looks the name up case-sensitively. It throws ArgumentException if
				// AccountType has no member with the same name as the LTAccountType value.
				return (AccountType)Enum.Parse(typeof(AccountType) , value.ToString());
			}
		#endregion
	}
}
