/*
 * Reports which business transactions an account supports by resolving the account through the
 * ProxyBase lookup helpers, asking the shared LtAdapter for the account's transaction info and
 * copying each entry into contract types. Two overloads use the same mapping. The older one builds
 * its lookup key from the stored contact's bank code and access type. The newer one takes the
 * access type, bank code and account number from the caller and attaches the resolved contact to
 * the account before the query. A missing account gives an error response, and a null info gives
 * an empty response. GetStringArray separately lists a type's public field names by reflection.
 */
namespace Rendazo.DalraNex.LetsTrade.Proxy
{
    using Rendazo.LetsTrade;
    using Rendazo.DalraNex.LetsTrade.Constanten;
    using Rendazo.DalraNex.LetsTrade.Constanten.ResponseTypes;
    using Rendazo.DalraNex.LetsTrade.Constanten.Types;
    using Rendazo.DalraNex.LetsTrade.Contracts;
    using Rendazo.DalraNex.LetsTrade.Proxy.Dialogs;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Reflection;
    using AccessType = Rendazo.DalraNex.LetsTrade.Constanten.AccessType;

    /// <summary>
    /// Class AccountBusinessTransactions
    /// </summary>
    public class AccountBusinessTransactions : ProxyBase, IAccountBusinessTransactions
    {
        /// <summary>
        /// Gets the available account business transactions.
        /// </summary>
        /// <param name="accountNumber">The account number.</param>
        /// <param name="bankCode">The bank code.</param>
        /// <param name="contactId">The contact id.</param>
        /// <param name="unterkontenMerkmal">The unterkonten merkmal.</param>
        /// <param name="hbciname">The hbciname.</param>
        /// <param name="waehrung">The currency.</param>
        /// <returns>AccountBusinessTransactionRespons result;</returns>
        [Obsolete("Nur noch aus Kompabilität für KO 2012 bis Version 14.5.0.59 ! Für neuere Versionen Variante mit AccessType als Parameter benutzen!", false)]
        public AccountBusinessTransactionResponse GetAvailableAccountBusinessTransactions(string accountNumber, string bankCode, string contactId, string unterkontenMerkmal, string hbciname, string waehrung)
        {
            AccountBusinessTransactionResponse response = new AccountBusinessTransactionResponse();
            
            // GetAccount finds the contact by id, then builds the key from that contact's BankCode
            // and AccessType with isDepot false; it returns null for an empty id, an unknown
            // contact or any exception, and all of these end in the error branch below.
            LTAccount account = this.GetAccount(contactId, LTTransactionType.AccountBusinessTransactions, accountNumber, false, unterkontenMerkmal,hbciname,waehrung);
            if (account == null)
            {
                // On a missing account only the error flag and message are set; AccountName and
                // Transactions keep their defaults.
                response.ErrorOccured = true;
                response.Message = "LTAccount nicht vorhanden";
                return response;
            }
            
            // As in the newer overload, no account info gives an empty response.
            LTAccountInfo accountInfo = GlobalAdapter.Instance.LtAdapter.AvailableTransactions(account);

            if (accountInfo == null)
            {
                return response;
            }

            response.AccountName = accountInfo.AccountName;

            List<BusinessTransactionInfo> transactions = new List<BusinessTransactionInfo>();
            
            foreach (LTTransactionInfo info in accountInfo.Transactions)
            {
                // The enum is mapped by member name: the LT type's ToString text is parsed into
                // TransactionType, so both enums must share names. Enum.Parse throws
                // ArgumentException for a name that TransactionType lacks, and nothing here
                // catches it, so one unmatched type aborts the whole call.
                TransactionType transactionType = (TransactionType)Enum.Parse(typeof(TransactionType), info.TransactionDefinition.Type.ToString());

                BusinessTransactionDefinition bussinessTransactionDefinition = new BusinessTransactionDefinition
                {
                    BPDName = info.TransactionDefinition.BPDName,
                    LongName = info.TransactionDefinition.LongName,
                    ShortName = info.TransactionDefinition.ShortName,
                    UPDName = info.TransactionDefinition.UPDName,
                    Type = transactionType
                };

                // Parameters is cast to Hashtable, which throws InvalidCastException if the source
                // holds another collection type; a null value passes through the cast unchanged.
                transactions.Add(new BusinessTransactionInfo
                {
                    AccountSupported = info.AccountSupported,
                    Description = info.Description,
                    Name = info.Name,
                    Parameters = (Hashtable)info.Parameters,
                    TransactionDefinition = bussinessTransactionDefinition
                });                
            }

            // The list keeps the adapter's order, and an account with no transactions gives an
            // empty list rather than null.
            response.Transactions = transactions;

            return response;
        }

        /// <summary>
        /// Gets the available account business transactions.
        /// </summary>
        /// <param name="accessType">Type of the access.</param>
        /// <param name="accountNumber">The account number.</param>
        /// <param name="bankCode">The bank code.</param>
        /// <param name="contactId">The contact id.</param>
        /// <param name="unterkontenMerkmal">The unterkonten merkmal.</param>
        /// <param name="hbciname">The hbciname.</param>
        /// <param name="waehrung">The waehrung.</param>
        /// <returns>AccountBusinessTransactionResponse result;</returns>
        public AccountBusinessTransactionResponse GetAvailableAccountBusinessTransactions(AccessType accessType, string accountNumber, string bankCode, string contactId, string unterkontenMerkmal, string hbciname, string waehrung)
        {
            AccountBusinessTransactionResponse response = new AccountBusinessTransactionResponse();

            LTAccount account;
            LTContact contact;

            // The access type is mapped by name into LTAccessType before the store lookup; a parse
            // failure or store exception is caught inside, which leaves both outputs null and
            // leads to the error branch.
            this.GetContactAndAccount(contactId, accessType, bankCode, accountNumber, LTTransactionType.AccountBusinessTransactions, false, unterkontenMerkmal, hbciname, waehrung, out contact, out account);

            if (account == null)
            {
                response.ErrorOccured = true;
                response.Message = "LTAccount nicht vorhanden";
                return response;
            }

            // The store can return an account without a contact, so the contact from the same
            // lookup is attached before AvailableTransactions gets the account; an existing
            // contact is left untouched.
            if (account.Contact == null)
            {
                account.Contact = contact;
            }

            LTAccountInfo accountInfo = GlobalAdapter.Instance.LtAdapter.AvailableTransactions(account);

            if (accountInfo == null)
            {
                return response;
            }

            response.AccountName = accountInfo.AccountName;

            List<BusinessTransactionInfo> transactions = new List<BusinessTransactionInfo>();

            foreach (LTTransactionInfo info in accountInfo.Transactions)
            {
                // Same name-based enum mapping as in the older overload, with the same
                // ArgumentException for a name TransactionType lacks.
                TransactionType transactionType = (TransactionType)Enum.Parse(typeof(TransactionType), info.TransactionDefinition.Type.ToString());

                BusinessTransactionDefinition bussinessTransactionDefinition = new BusinessTransactionDefinition
                {
                    BPDName = info.TransactionDefinition.BPDName,
                    LongName = info.TransactionDefinition.LongName,
                    ShortName = info.TransactionDefinition.ShortName,
                    UPDName = info.TransactionDefinition.UPDName,
                    Type = transactionType
                };

                transactions.Add(new BusinessTransactionInfo
                {
                    AccountSupported = info.AccountSupported,
                    Description = info.Description,
                    Name = info.Name,
                    Parameters = (Hashtable)info.Parameters,
                    TransactionDefinition = bussinessTransactionDefinition
                });
            }

            response.Transactions = transactions;

            return response;
        }

        /// <summary>
        /// String Array für Liste der Requestobjectnamen
        /// </summary>
        /// <param name="type">The type.</param>
        /// <returns>The names of the public fields.</returns>
        public string[] GetStringArray(Type type)
        {
            // GetFields with no binding flags returns public fields only, static and instance
            // alike, so public constants are listed too; for a type with public fields A and B the
            // result holds "A" and "B", in whatever order reflection gives.
            FieldInfo[] infos = type.GetFields();

            var names = new System.Collections.ArrayList();

            foreach (FieldInfo info in infos)
            {
                names.Add(info.Name);
            }

            // ToArray with typeof(string) builds a real string[], which is what makes the cast
            // valid; a type with no public fields gives an empty array.
            return (string[])names.ToArray(typeof(string));
        }
    }
}
