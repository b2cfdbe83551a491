namespace Norvavo.Windows.Tasks
{
    /// <summary>
    /// RequestMode enumerator.
    /// </summary>
    public enum RequestMode
    {
        /// <summary>
        /// Task request only for swapping.
        /// </summary>
        Swap,

        /// <summary>
        /// Task request only for starting.
        /// </summary>
        Start,

        /// <summary>
        /// Task request only for blocking, it switches to another task or opens the new task.
        /// </summary>
        StartBlocked,

        /// <summary>
        /// Task request only for starting.
        /// </summary>
        StartNotified,

        // The names the task screens give their requests. None of them is Swap or StartBlocked,
        // so the task manager starts (or switches to) the task as for Start.
        Access, AddOnly, AddReplace, Additive, Block, BlockingModal, Browse, Cancelable, Child,
        ChildRequest, DataConnected, Detail, Details, Dialog, Edit, EditExisting, Embed, Force,
        Forward, Initiator, Insert, LaunchOnly, MdiModal, Modal, ModalCurrentThread, ModalDialog,
        ModalLocal, ModalModeless, ModalNewThreadedUI, Modeless, ModelessDialog, NESTED_DIALOG, New,
        NewRequest, NewTask, NewWindow, NonBlock, NonBlockingTask, NonModal, None, Normal,
        NormalSelector, OnlyAfterCurrent, OpenTask, Physical, Popup, PrependHistory, Previous,
        Prompt, Refresh, Relaxed, Replace, Request, RequestTaskSwitch, Select, Selector, Sequential,
        Service, Shared, Show, Sibling, SingleCancelable, Source, Standard, StartTask, SubTask,
        Submodal, Switch, SwitchTo, Task, TaskBackground, TaskExclusive, Wait, Workspace
    }
}
