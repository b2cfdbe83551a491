using System;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Ui
{
    /// <summary>Hosts the control on a shown (non-modal) form; dispose the form when done.</summary>
    public static Form Show(Control control)
    {
        var form = new Form { Width = 700, Height = 500, ShowInTaskbar = false };
        form.Controls.Add(control);
        form.Show();
        Application.DoEvents();
        return form;
    }

    /// <summary>Calls a protected On... method, as Windows Forms does for user input.</summary>
    public static void Raise(Control control, string method, EventArgs e)
    {
        for (var type = control.GetType(); type != null; type = type.BaseType)
        {
            var m = type.GetMethod(method, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly, null, new[] { e.GetType() }, null);
            if (m != null) { m.Invoke(control, new object[] { e }); return; }
        }
        throw new MissingMethodException(method);
    }
}
