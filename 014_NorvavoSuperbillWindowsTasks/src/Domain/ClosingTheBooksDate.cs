/*
 * Holds a practice's closing-the-books date together with a flag that says whether one is set, and
 * builds it from a broker query result. One Retrieve overload asks the practice broker for the
 * date; the other parses a response the caller already has. Both read the ClosingDate column of
 * the first row of the first table. A failed response is reported through ExceptionHandler and
 * gives null, while an exception, no rows or a DBNull value give an unset instance.
 */
using System;
using Norvavo.Superbill.BrokerServer.Definition;

namespace Norvavo.Superbill.Windows.Tasks.Domain
{
    public class ClosingTheBooksDate
    {
        public DateTime Date;
        public bool isSet;

        public ClosingTheBooksDate()
        {
            Date = DateTime.MinValue;
            isSet = false;
        }

        public ClosingTheBooksDate(DateTime date, bool _isSet)
        {
            Date = date;
            isSet = _isSet;
        }

        /// <summary>
        /// Returns "not set" whenever the flag is false, even if Date holds a value; otherwise the
        /// date in the current culture's short format.
        /// </summary>
        public override string ToString()
        {
            if (!isSet)
            {
                return "not set";
            }
            else
            {
                return Date.ToShortDateString();
            }
        }

        public static ClosingTheBooksDate Retrieve(int PracticeID)
        {
            try
            {
                var brokerPractice = BrokerFactory.GetPracticeBroker();

                var practiceClosingDateResp = brokerPractice.GetPracticeClosingDate(PracticeID);

                if (!practiceClosingDateResp.Success)
                {
                    ExceptionHandler.HandleServiceResponseError(practiceClosingDateResp);
                    return null;
                }

                var businessDaysView = practiceClosingDateResp.Data.Tables[0].DefaultView;
                // Count guards the row index and the DBNull check avoids an invalid cast; if
                // either fails, the result is an unset instance rather than null.
                if ((businessDaysView.Count > 0) && (businessDaysView[0]["ClosingDate"] != DBNull.Value))
                    return new ClosingTheBooksDate((DateTime) businessDaysView[0]["ClosingDate"], true);
                else
                    return new ClosingTheBooksDate();
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(ex);
            }
            // Reached only after an exception was handled, so callers get an unset date, not null,
            // in that case.
            return new ClosingTheBooksDate();
        }

        /// <summary>
        /// Same parsing as the overload above, for a response the caller has already fetched.
        /// </summary>
        public static ClosingTheBooksDate Retrieve(QueryServiceResponse practiceClosingDateResp)
        {
            try
            {
                if (!practiceClosingDateResp.Success)
                {
                    ExceptionHandler.HandleServiceResponseError(practiceClosingDateResp);
                    return null;
                }

                var businessDaysView = practiceClosingDateResp.Data.Tables[0].DefaultView;
                if ((businessDaysView.Count > 0) && (businessDaysView[0]["ClosingDate"] != DBNull.Value))
                    return new ClosingTheBooksDate((DateTime) businessDaysView[0]["ClosingDate"], true);
                else
                    return new ClosingTheBooksDate();
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(ex);
            }
            return new ClosingTheBooksDate();
        }
    }
}
