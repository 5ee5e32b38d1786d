// Stand-in for the WizardFX library, which is not served: the wizard form, its steps and the values
// they hand to each other, with only the members that Step4_ConversionProcess and the start call.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace WizardFX
{
    /// <summary>
    /// Values shared by the wizard's steps, by name. A name that was never stored reads as null.
    /// </summary>
    public class Args
    {
        private readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public object this[string name]
        {
            get
            {
                object value;
                return values.TryGetValue(name, out value) ? value : null;
            }
            set
            {
                values[name] = value;
            }
        }
    }

    /// <summary>
    /// One page of the wizard. The wizard asks OkToMoveNext or OkToMovePrevious before the Next or
    /// Back button leaves it.
    /// </summary>
    public class WizardStep : UserControl
    {
        public Wizard ParentWizard { get; internal set; }

        public virtual bool OkToMoveNext()
        {
            return true;
        }

        public virtual bool OkToMovePrevious()
        {
            return true;
        }

        public void StoreValue(string name, object value)
        {
            ParentWizard.Args[name] = value;
        }
    }

    /// <summary>
    /// The wizard form. It shows one step at a time above a Back and a Next button. Moving past the
    /// last step closes the wizard.
    /// </summary>
    public class Wizard : Form
    {
        private readonly List<WizardStep> steps = new List<WizardStep>();
        private readonly Panel stepPanel = new Panel { Dock = DockStyle.Fill };
        private int current = -1;

        public Args Args { get; } = new Args();

        public Wizard()
        {
            Button back = new Button { Text = "< Back" };
            Button next = new Button { Text = "Next >" };
            back.Click += delegate { if (steps[current].OkToMovePrevious() && current > 0) ShowStep(current - 1); };
            next.Click += delegate { if (steps[current].OkToMoveNext()) MoveNext(); };
            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 36 };
            buttons.Controls.Add(next);
            buttons.Controls.Add(back);
            Controls.Add(stepPanel);
            Controls.Add(buttons);
            ClientSize = new Size(680, 320);
        }

        public void AddStep(WizardStep step)
        {
            step.ParentWizard = this;
            steps.Add(step);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            ShowStep(0);
        }

        /// <summary>
        /// Goes to the next step without asking the current one. A step's worker thread may call
        /// it: the move is then made on the wizard's own thread.
        /// </summary>
        public void MoveNext()
        {
            if (InvokeRequired)
            {
                Invoke((MethodInvoker)MoveNext);
                return;
            }
            ShowStep(current + 1);
        }

        private void ShowStep(int index)
        {
            if (index >= steps.Count)
            {
                Close();
                return;
            }
            current = index;
            stepPanel.Controls.Clear();
            steps[index].Dock = DockStyle.Fill;
            stepPanel.Controls.Add(steps[index]);
            Text = steps[index].Text;
        }
    }
}
