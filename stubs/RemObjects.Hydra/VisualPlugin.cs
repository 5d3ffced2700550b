// Stand-in for RemObjects Hydra (the plug-in host framework), which no registry serves:
// the base class of a visual plug-in, written from how src/ uses it.
using System.Collections.Generic;
using System.Windows.Forms;

namespace RemObjects.Hydra
{
    public class VisualPlugin : UserControl
    {
        private readonly List<ToolStrip> toolbars = new List<ToolStrip>();

        // When true, the plug-in's own key events see a key typed in any child control first, as on a Form.
        public bool KeyPreview { get; set; }

        public List<ToolStrip> Toolbars
        {
            get { return toolbars; }
        }

        protected override bool ProcessKeyPreview(ref Message m)
        {
            if (KeyPreview && ProcessKeyEventArgs(ref m))
                return true;
            return base.ProcessKeyPreview(ref m);
        }
    }
}
