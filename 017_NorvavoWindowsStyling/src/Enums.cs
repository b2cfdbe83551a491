namespace Norvavo.Windows.Styling
{
    public enum Colors
    {
        HeaderPrimaryBackColor,
        HeaderSecondaryBackColor,
        HeaderSecondaryBorder,
        DashboardToolbar,
        TestColor,
        TabInactiveFontColor,
        HoverMenuAndNavbar,
        PracticeHomeScreenBackground,
        PracticeHomeClickableLink,
        DefaultTaskBackground,

        //Common button styles
        ButtonFill,
        ButtonText,
        ButtonOutline,
        ButtonFillHover,
        ButtonTextHover,
        ButtonOutlineHover,
        ButtonFillDisabled,
        ButtonTextDisabled,

        //added for wait popup
        WaitPopup1,
        WaitPopup2,

        // The task background under the names the claim screens and the main window use for it.
        ContentBack = DefaultTaskBackground,
        MainContentArea1 = DefaultTaskBackground,
        TaskBackground = DefaultTaskBackground
    }

    public enum StyleVersion
    {
        /// <summary>
        /// Explicit values keep stored numbers stable if members are reordered.
        /// </summary>
        Legacy=0,
        Style2019=1
    }
}
