using System;
using System.Collections.Generic;
using System.Globalization;
using Rendazo.LetsTrade.Types.BaseTypes;
using Rendazo.LetsTrade.Types.Parameter;
using Rendazo.LetsTrade.Types.Requests;
using Rendazo.LetsTrade.Types.Responses;
using Rendazo.LetsTrade.Utils;

namespace Rendazo.LetsTrade.BusinessTransactions
{
    public abstract partial class LTTANListEnable
    {
        public abstract TANListEnableParameter GetParameter(LTAccount Account);
        public abstract bool ExecuteTANListEnable(LTContact contact, LTAccount account, TANListEnableRequest req, out TANListEnableResponse Response);
    }

    public abstract partial class LTTANListBlock
    {
        public abstract TANListBlockParameter GetParameter(LTAccount Account);
        public abstract bool ExecuteTANListBlock(LTContact contact, LTAccount account, TANListBlockRequest req, out TANListBlockResponse Response);
    }

    public abstract partial class LTTANListDisplay
    {
        public abstract TANListDisplayParameter GetParameter(LTAccount Account);
        public abstract bool ExecuteTANListDisplay(LTContact contact, LTAccount account, TANListDisplayRequest req, out TANListDisplayResponse Response);
    }
}

namespace Rendazo.LetsTrade.Types.Parameter
{
    public partial class AccountBalanceParameter
    {
        public AccountBalanceParameter(VELSAFEN.Net.FinTS.AcctBal.Parameter param)
        {
            MaxNoOrders = param.MaxNoOrders;
            MinNoSig = param.MinNoSig;
            SecurityClass = param.SecurityClass;
        }
    }
    public partial class AccountMovementsSpecifiedPeriodParameter
    {
        public AccountMovementsSpecifiedPeriodParameter(VELSAFEN.Net.FinTS.AcctMvmtsSpecifiedPeriod.Parameter param)
        {
            MaxNoOrders = param.MaxNoOrders;
            MinNoSig = param.MinNoSig;
            SecurityClass = param.SecurityClass;
        }
    }
    public partial class AcctStatementParameter
    {
        public AcctStatementParameter(VELSAFEN.Net.FinTS.AcctStatement.Parameter param)
        {
            MaxNoOrders = param.MaxNoOrders;
            MinNoSig = param.MinNoSig;
            SecurityClass = param.SecurityClass;
        }
    }
    public partial class TANListEnableParameter : TransactionParameter
    {
        public TANListEnableParameter(VELSAFEN.Net.FinTS.TANListEnable.Parameter param)
        {
            MaxNoOrders = param.MaxNoOrders;
            MinNoSig = param.MinNoSig;
            SecurityClass = param.SecurityClass;
        }
    }
    public partial class TANListBlockParameter : TransactionParameter
    {
        public TANListBlockParameter(VELSAFEN.Net.FinTS.TANListBlock.Parameter param)
        {
            MaxNoOrders = param.MaxNoOrders;
            MinNoSig = param.MinNoSig;
            SecurityClass = param.SecurityClass;
        }
    }
    public partial class TANListDisplayParameter : TransactionParameter
    {
        public TANListDisplayParameter(VELSAFEN.Net.FinTS.TANListDisplay.Parameter param)
        {
            MaxNoOrders = param.MaxNoOrders;
            MinNoSig = param.MinNoSig;
            SecurityClass = param.SecurityClass;
        }
    }
}

namespace Rendazo.LetsTrade.Types.Responses
{
    public partial class AccountBalanceResponse
    {
        public AccountBalanceResponse()
        {
        }

        /// <summary>
        /// The booked balance the bank reports, with the account it is for.
        /// </summary>
        public AccountBalanceResponse(VELSAFEN.Net.FinTS.AcctBal.Response response)
        {
            AccountCurrency = response.Balance.Currency;
            AccountName = response.AcctName;
            CurrentValutaBalance = new Balance { Amount = new Amount(response.Balance.Value, response.Balance.Currency), Date = response.Date };
            OrderingCustomerAccount = new Account { AcctNo = response.Account.AccountNumber, AccountNumber = response.Account.AccountNumber,
                BankID = new Bank { BankCode = response.Account.BankCode, CountryCode = response.Account.CountryCode }, IBAN = response.Account.IBAN, BIC = response.Account.BIC };
        }
    }

    public partial class AccountMovementsSpecifiedPeriodResponse
    {
        /// <summary>
        /// The booked turnovers of the bank's statement (MT940), with its opening and closing balance.
        /// </summary>
        public AccountMovementsSpecifiedPeriodResponse(VELSAFEN.Net.Swift.BACSwiftStatement booked) : this()
        {
            BookedTransactions.AccountIdentificationCode = booked.AccountIdentificationCode;
            BookedTransactions.StatementNumber = booked.StatementNumber;
            BookedTransactions.TransactionReferenceNumber = booked.TransactionReferenceNumber;
            BookedTransactions.OpeningBalance = new Balance { Amount = new Amount(booked.OpeningBalanceAmount, booked.OpeningBalanceCurrencyCode), Date = booked.OpeningBalanceDate };
            BookedTransactions.ClosingBalance = new Balance { Amount = new Amount(booked.ClosingBalanceAmount, booked.ClosingBalanceCurrencyCode), Date = booked.ClosingBalanceDate };
            foreach (VELSAFEN.Net.Swift.BACSwiftStatementLine line in booked.StatementLines)
                BookedTransactions.StatementLines.Add(new SwiftStatementLine
                {
                    AccountNumber = line.AccountNumber, BankCode = line.BankCode, Name = line.Name, Amount = new Amount(line.Amount, line.CurrencyCode),
                    EntryDate = line.EntryDate, ValidityDate = line.ValidityDate, BusinessTransactionCode = line.BusinessTransactionCode,
                    BusinessTransactionText = line.BusinessTransactionText, Purpose = line.Purpose, PurposeLines = line.Purpose == null ? new List<string>() : new List<string> { line.Purpose }
                });
        }
    }

    public partial class AcctStatementResponse
    {
        public AcctStatementResponse()
        {
        }

        /// <summary>
        /// The statement as the bank sends it (BinaryData in its format), its period, owner and receipt code.
        /// </summary>
        public AcctStatementResponse(VELSAFEN.Net.FinTS.AcctStatement.Response response)
        {
            BinaryData = response.Data;
            Format = response.Format;
            StartDate = LTUtils.TranslateDateForResponse(response.From);
            EndDate = LTUtils.TranslateDateForResponse(response.To);
            Name1 = response.Name1;
            Name2 = response.Name2;
            Quittungscode = response.ReceiptCode;
        }
    }

    public partial class TANListDisplayResponse
    {
        public TANListDisplayResponse()
        {
        }

        /// <summary>
        /// The TAN list the bank shows, with the TANs used (date yyyyMMdd, time HHmmss).
        /// </summary>
        public TANListDisplayResponse(VELSAFEN.Net.FinTS.TANListDisplay.Response response)
        {
            TANListNr = response.Number;
            TANListStat = response.Status;
            ProducingDate = response.Created;
            TANsPerList = response.Tans;
            UsedTANsPerList = response.Used.Count;
            foreach (VELSAFEN.Net.FinTS.TANListDisplay.UsedTan tan in response.Used)
                TANInfo.Add(new TANInfo { TAN = tan.Tan, TANUsedFor = tan.UsedFor, TANAnnotOfUse = tan.Note,
                    TANTimestampOfUseDate = tan.Used.ToString("yyyyMMdd", CultureInfo.InvariantCulture), TANTimestampOfUseTime = tan.Used.ToString("HHmmss", CultureInfo.InvariantCulture) });
        }
    }
}
