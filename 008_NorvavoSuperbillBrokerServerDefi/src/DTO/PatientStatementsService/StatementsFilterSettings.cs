namespace Norvavo.Superbill.BrokerServer.Definition.DTO.PatientStatementsService
{
    using System;

    /// <summary>
    ///     Statements filter settings DTO.
    /// </summary>
    [Serializable]
    public class StatementsFilterSettings
    {
        /// <summary>
        ///     Sets/gets whether Stripe is enabled.
        /// </summary>
        public bool IsStripeEnabled { get; set; }

        /// <summary>
        ///     Sets/gets practice Name
        /// </summary>
        public string PracticeName { get; set; }

        /// <summary>
        ///     Sets/gets is paper enabled.
        /// </summary>
        public bool IsPaperEnabled { get; set; }

        /// <summary>
        ///     Sets/gets is email enabled.
        /// </summary>
        public bool IsEmailEnabled { get; set; }

        /// <summary>
        ///     Sets/gets is text enabled.
        /// </summary>
        public bool IsTextEnabled { get; set; }

        /// <summary>
        ///     Gets/Sets minimum balance
        /// </summary>
        public decimal MinBalance { get; set; }

        /// <summary>
        ///     Gets/Sets max statements
        /// </summary>
        public int MaxStatements { get; set; }

        /// <summary>
        ///     Sets/gets value of number of days
        /// </summary>
        public long Days { get; set; }

        /// <summary>
        ///     Sets/gets filter for send by paper.
        /// </summary>
        public bool SendByPaper { get; set; }

        /// <summary>
        ///     Sets/gets filter for send by email.
        /// </summary>
        public bool SendByEmail { get; set; }

        /// <summary>
        ///     Sets/gets filter for send by text.
        /// </summary>
        public bool SendByText { get; set; }

        /// <summary>
        ///     Sets/gets filter for delay print.
        /// </summary>
        public bool DelayPrint { get; set; }

        /// <summary>
        ///     Sets/gets filter for is instamed.
        /// </summary>
        public bool IsInstamed { get; set; }

        /// <summary>
        ///     Gets/Sets IsBusinessHours
        /// </summary>
        public bool IsBusinessHours { get; set; } = true;
    }
}
