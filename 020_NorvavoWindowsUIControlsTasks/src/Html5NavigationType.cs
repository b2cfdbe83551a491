using System;
namespace Norvavo.Windows.UI.Controls.Tasks {
    //
    // Summary:
    //     Navigation types that can occur when a user is navigating to and from content.
    [Serializable]
    public enum Html5NavigationType {
        //
        // Summary:
        //     Navigation caused by a link being clicked.
        LinkClicked = 0,
        //
        // Summary:
        //     Navigation caused by a form being submitted.
        FormSubmitted = 1,
        //
        // Summary:
        //     Back/Forward navigation.
        BackForward = 2,
        //
        // Summary:
        //     Reloading of the current content.
        Reload = 3,
        //
        // Summary:
        //     Resubmitting of a form.
        FormResubmitted = 4,
        //
        // Summary:
        //     Some other navigation type.
        Other = 5,
        //
        // Summary:
        //     Navigation caused by a link being dragged and dropped.
        LinkDropped = 6,
        //
        // Summary:
        //     Other names the tasks give a link click.
        Link = LinkClicked,
        LINK_CLICKED = LinkClicked
    }
}
