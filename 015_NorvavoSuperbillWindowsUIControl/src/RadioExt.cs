using System;

namespace Norvavo.Superbill.Windows.UI.Controls
{
    public class RadioExt : System.Windows.Forms.RadioButton
    {
       /// <summary>
       /// Triggers the enter mouse event
       /// </summary>
       public void TriggerOnEnter()
       {
          // Passes null event arguments, so handlers must not read them.
          base.OnMouseEnter(null);
       }
        
       /// <summary>
       /// Triggers the leave mouse event
       /// </summary>
       public void TriggerOnLeave()
       {
          base.OnMouseLeave(null);
       }
      
       /// <summary>
       /// Used to attach a control's click event to the radio button
       /// </summary>
       public System.Windows.Forms.Control AssociatedControl 
       {
           // Write-only and additive: handlers are never removed, so assigning the same control
           // twice attaches them twice. A null value throws.
           set
           {
               System.Windows.Forms.Control associatedControl = value;
               // Clicking the associated control checks this button as though it were clicked.
               associatedControl.Click += delegate(object o, EventArgs e) { Checked = true; };
               associatedControl.MouseEnter += delegate(object o, EventArgs e) { base.OnMouseEnter(null); };
               associatedControl.MouseLeave += delegate(object o, EventArgs e) { base.OnMouseLeave(null); };
           }
       }
    }
}
