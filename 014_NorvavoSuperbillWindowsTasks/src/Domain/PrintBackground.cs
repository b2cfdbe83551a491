using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Windows.UI.Controllers;
using System;
using System.Collections.Generic;
using System.Data;

namespace Norvavo.Superbill.Windows.Tasks.Domain
{
    public class PrintBackground
    {
        /// <summary>
        /// Maps a PrintingFormID, after background adjustment, to its PrintingFormDetailsID.
        /// </summary>
        private static readonly Dictionary<int, int>
            MapPrintIdPrintDetailsId = new Dictionary<int, int>
                {
                    {25, 89}, // CMS1500    -> CMS1500$89
                    {1, 1}, // UB-04      -> UB-04
                    {26, 91}, // CMS1500$Bg -> CMS1500$91
                    {27, 92}, // UB-04$Bg   -> UB-04$92
                    {11, 16}, // B1A        -> B1A$16
                    {19, 76}, // A19        -> A19$76
                    {22, 80} // A19$Bg     -> A19$80
                };

        //these convenients are made becuase there is an issue with comprehending the 
        //PrintingDetailsID and PrintingFormID for each of the forms. As these numbers 
        //pretty much are always the same at the same time, it is thus possible, to achieve
        //the same results with just a dictionary...,
        private const string _PrintingFormDetailsID = "PrintingFormDetailsID";
        private const string _PrintingFormID = "PrintingFormID";

        /// <summary>
        /// Print the form with or without the background.  The process is different for claims and statements
        /// </summary>
        private PrintStatusEnum _printStatus;
        public PrintStatusEnum PrintStatus
        {
            get
            {
                return _printStatus;
            }
            set
            {
                _printStatus = value;
            }
        }

        private int _printingFormID;
        public int PrintingFormID
        {
            get
            {
                return _printingFormID;
            }
            set
            {
                _printingFormID = value;
            }
        }

        private int _printingFormDetailsID;
        public int PrintingFormDetailsID
        {
            get
            {
                return _printingFormDetailsID;
            }
            set
            {
                _printingFormDetailsID = value;
            }
        }

        public PrintBackground() {}

        public PrintBackground(PrintStatusEnum printStatus, int printingFormID, int printingFormDetailsID)
        {
            PrintStatus = printStatus;
            PrintingFormID = printingFormID;
            PrintingFormDetailsID = printingFormDetailsID;
        }
        /**
			 * @param associationRow Has to contain the following fields:
			 * _PrintingFormID	// Correspond with ClaimType field's values of the claims.ClaimDetails table
			 * _PrintingFormDetailsID
			 **/
        public PrintBackground(PrintStatusEnum printStatus, DataRow associationRow, FormPrintingEventDetails details)
        {
            PrintStatus = printStatus;

            // A claim type of 25 forces form 25 whatever the row says, while other claim types use
            // the row's PrintingFormID.
            if (details != null && details.ClaimType == 25)
            {
                PrintingFormID = 25;
            }
            else
            {
                PrintingFormID = Convert.ToInt32(associationRow[_PrintingFormID]);
            }

            // Both columns must be present and convertible to int, otherwise Convert.ToInt32
            // throws.
            PrintingFormDetailsID = Convert.ToInt32(associationRow[_PrintingFormDetailsID]);
        }

        /// <summary>
        /// Get the correct PrintingFormID, based on the _printStatus(with/without bg) passed to the constructor
        /// Precondition:	___printingFormID is set with the form which has no specified background
        /// </summary>
        /// <returns></returns>
        public int getCorrectPrintingFormID()
        {
            if (PrintStatus == PrintStatusEnum.AutoFromDefinition)
            {
                // In this case we don't check for background
                return PrintingFormID;
            }
            if (PrintStatus == PrintStatusEnum.WithBackground)
            {
                // Background pairs are 26 to 27, 1 to 11 and 19 to 22. Any other ID is returned
                // unchanged.
                if (PrintingFormID == 26)
                {
                    return 27;
                }
                if (PrintingFormID == 1)
                {
                    return 11;
                }
                if (PrintingFormID == 19)
                {
                    return 22;
                }
            }
            else if (PrintStatus == PrintStatusEnum.WithoutBackground)
            {
                if (PrintingFormID == 27)
                {
                    return 26;
                }
                if (PrintingFormID == 11)
                {
                    return 1;
                }
                if (PrintingFormID == 22)
                {
                    return 19;
                }
            }
            return PrintingFormID;
        }

        /// <summary>
        /// Get the correct PrintingFormDetailsID, based on the _printStatus(with/without bg) passed to the constructor
        /// Precondition:	___printingFormDetailsID is set with the form which has no specified background
        /// </summary>
        /// <returns></returns>
        public int getCorrectPrintingFormDetailsID()
        {
            if (PrintStatus == PrintStatusEnum.AutoFromDefinition)
            {
                // In this case we don't check for background
                return PrintingFormDetailsID;
            }
            // The details ID follows the background-adjusted form ID. For example, a form of 26
            // with background becomes 27, which maps to 92.
            int _printignFormIDAdjusted = getCorrectPrintingFormID();
            if (MapPrintIdPrintDetailsId.ContainsKey(_printignFormIDAdjusted))
            {
                return MapPrintIdPrintDetailsId[_printignFormIDAdjusted];
            }
            // An ID missing from the map falls back to the stored details ID.
            return PrintingFormDetailsID;
        }

        /// <summary>
        /// Pass this function a data containing the form description, which has to match with the background used. Otherwise 
        /// the following will happen: In the statements passing to print with background + without background, may give a row with the form description
        /// already stored, but no background(doesn't match) which alters the following to code to work well
        /// </summary>
        /// <param name="data"></param>
        /// <returns>the name of the printing form</returns>
        public string getFormName(DataRow data)
        {
            if (PrintStatus == PrintStatusEnum.AutoFromDefinition)
            {
                // refer to the database with a value from the definition
                if (data == null || data["FormDescription"] == DBNull.Value)
                {
                    return GetPrintingForm(PrintingFormID).Name;
                }
                return (string)data["FormDescription"];
            }
            return GetPrintingForm(getCorrectPrintingFormID()).Name;
        }

        public PrintingForm GetPrintingForm(int printingFormID)
        {
            // Definitions are keyed by the ID as a string. The cast throws if the stored entry is
            // not a PrintingForm.
            return (PrintingForm)AppearanceManager.FormDefinitions[printingFormID.ToString()];
        }
    }
}
