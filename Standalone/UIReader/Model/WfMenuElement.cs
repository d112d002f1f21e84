/*
 * Wraps WinForms ToolStrip items behind generic menu interfaces. An abstract base class exposes
 * name, label, tooltip, image, visibility and enabled state. Its setters run through the owning
 * ToolStrip's Invoke when called from a thread other than the strip's. Subclasses create a
 * top-level menu, a submenu, a clickable button with a keyboard shortcut, and a separator. The
 * menu types create unattached child wrappers and accept a child's ToolStripItem into
 * DropDownItems. Description text is word-wrapped at 60 characters before it becomes the tooltip.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using EvmeNex.UIReader.Model.GenericModel;
using System.Drawing;

namespace Standalone.UIReader.Model
{
    /// <summary>
    /// Each subclass constructor sets Element. Getters read Element directly on the calling thread;
    /// only setters are marshalled.
    /// </summary>
    public abstract class WfAMenuButton<T> : IMenuButton<T> where T : ToolStripItem
    {
        public abstract void AddClickAction(System.Action<Object> action);

        public string Name
        {
            get
            {
                return Element.Name;
            }
            set
            {
                // If the item has no current parent, ts is null, InvokeRequired returns false, and
                // the setter writes directly.
                ToolStrip ts = Element.GetCurrentParent();

                // Invoke is synchronous, so the value is already applied when the setter returns.
                // The return stops a second write from the calling thread.
                if (InvokeRequired())
                {
                    ts.Invoke(new System.Action(() =>
                    {
                        Element.Name = value;
                    }));
                    return;
                }
                Element.Name = value;
            }
        }

        public T Element { get; protected set; }

        public string Label
        {
            get
            {
                return Element.Text;
            }
            set
            {
                ToolStrip ts = Element.GetCurrentParent();

                if (InvokeRequired())
                {
                    ts.Invoke(new System.Action(() =>
                    {
                        Element.Text = value;
                    }));
                    return;
                }
                Element.Text = value;
            }
        }

        /// <summary>
        /// With spaces or newlines, the input is split into paragraphs and words, and a line is
        /// flushed once adding the next word would exceed maxCharacters. Example: "aaa bbb ccc"
        /// with a limit of 7: "aaa bbb" is 7 characters and stays, while adding ccc would make 11,
        /// so the result is "aaa bbb\nccc". Text without either character is cut into fixed-size
        /// chunks, so "abcdefghij" with a limit of 4 becomes "abcd\nefgh\nij".
        /// </summary>
        public static string WordWrap(string input, int maxCharacters)
        {
            List<String> lines = new List<String>();
            if (input.Contains(" ") || input.Contains("\n"))
            {
                String[] paragraphs = input.Split("\n".ToCharArray());

                foreach (String paragraph in paragraphs)
                {

                    String[] words = paragraph.Split(" ".ToCharArray());
                    String actualLine = "";
                    foreach (String word in words)
                    {
                        if ((actualLine + word).Length > maxCharacters)
                        {
                            lines.Add(actualLine.Trim());
                            actualLine = "";
                        }
                        actualLine += String.Format("{0} ", word);
                    }
                    if (actualLine.Length > 0)
                        lines.Add(actualLine.Trim());
                }
            }
            else
            {
            	for (int i=0; i<input.Length; i+=maxCharacters)
            	{
            		lines.Add(input.Substring(i,Math.Min(maxCharacters, input.Length - i)));

            	}
            }
            return String.Join("\n", lines);
        }

        public string Description
        {
            get {
                return Element.ToolTipText;
            }
            set {
                // The text is wrapped once, before marshalling, so the getter later returns the
                // wrapped text rather than the original value.
                string _wordWrap = WordWrap(value, 60);
                ToolStrip ts = Element.GetCurrentParent();

                if(InvokeRequired()) {
                    ts.Invoke(new System.Action(() => {
                        Element.ToolTipText = _wordWrap;
                    }));
                    return;
                }
                Element.ToolTipText = _wordWrap;
            }
        }

        public Image Image
        {
            get
            {
                return Element.Image;
            }
            set
            {
                ToolStrip ts = Element.GetCurrentParent();

                if (InvokeRequired())
                {
                    ts.Invoke(new System.Action(() =>
                    {
                        Element.Image = value;
                    }));
                    return;
                }
                Element.Image = value;
            }
        }

        public bool Visible
        {
            get
            {
                return Element.Visible;
            }
            set
            {
                ToolStrip ts = Element.GetCurrentParent();

                if (InvokeRequired())
                {
                    ts.Invoke(new System.Action(() =>
                    {
                        Element.Visible = value;
                    }));
                    return;
                }
                Element.Visible = value;
            }
        }

        public bool Enabled
        {
            get
            {
                return Element.Enabled;
            }
            set
            {
                ToolStrip ts = Element.GetCurrentParent();

                if (InvokeRequired())
                {
                    ts.Invoke(new System.Action(() =>
                    {
                        Element.Enabled = value;
                    }));
                    return;
                }
                Element.Enabled = value;
            }
        }

        /// <summary>
        /// Returns false when the item has no parent strip or the strip is disposed, so the setters
        /// then write directly.
        /// </summary>
        private Boolean InvokeRequired()
        {
            ToolStrip ts = Element.GetCurrentParent();
            Boolean res = ts != null && !ts.IsDisposed && ts.InvokeRequired;
            return res;
        }

        public abstract bool ShowImage { get; set; }

        public abstract string Shortcut { get; set; }
    }

    /// <summary>
    /// Top-level menu, created visible and auto-sized. AddClickAction does nothing, and ShowImage
    /// and Shortcut only store values without affecting the item.
    /// </summary>
    public class WfMainMenuElement : WfAMenuButton<ToolStripMenuItem>, IMenuElement<ToolStripMenuItem>
    {
        public void AddItem(ToolStripItem childElement)
        {
            Element.DropDownItems.Add(childElement);
        }

        /// <summary>
        /// Any object that is not a ToolStripItem throws ArgumentException.
        /// </summary>
        public void AddItem(object childElement)
        {
            if (childElement is ToolStripItem)
                AddItem((ToolStripItem)childElement);
            else
                throw new ArgumentException("Invalid type");
        }

        /// <summary>
        /// Returns a new unattached wrapper. It shows in this menu only after its Element is passed
        /// to AddItem.
        /// </summary>
        public IMenuElement<object> CreateChildMenu()
        {
            return new WfMenuElement();
        }

        public IMenuButton<object> CreateChildButton()
        {
            return new WfMenuButton();
        }

        public IMenuObject<object> CreateChildSeparator()
        {
            return new WfMenuSeparator();
        }

        public WfMainMenuElement()
            : base()
        {
            Element = new ToolStripMenuItem()
            {
                Visible = true,
                AutoSize = true
            };
        }

        public override void AddClickAction(Action<object> action)
        {
        }

        public override bool ShowImage  { get; set; }

        public override string Shortcut  { get; set; }
    }

    /// <summary>
    /// Element is created as a ToolStripMenuItem but typed as ToolStripItem, which is why the
    /// Shortcut setter casts it back.
    /// </summary>
    public class WfMenuButton : WfAMenuButton<ToolStripItem>
    {
        string shortcut;

        public WfMenuButton()
            : base()
        {
            Element = new ToolStripMenuItem() { AutoSize = true };
        }

        /// <summary>
        /// Each call adds another Click handler. The action receives the clicked item as its
        /// argument.
        /// </summary>
        public override void AddClickAction(System.Action<object> action)
        {
            Element.Click += (sender, args) => {
                action.Invoke(sender);
            };
        }

        public override bool ShowImage { get; set; }

        public override string Shortcut
        {
            get
            {
                return shortcut;
            }
            set
            {
                // A null or empty value is ignored and the previous shortcut is kept. Otherwise
                // KeysConverter parses text such as "Ctrl+S" into Keys, and unparseable text
                // throws from the converter.
                if (!String.IsNullOrEmpty(value))
                {
                    shortcut = value;
                    System.Windows.Forms.KeysConverter converter = new System.Windows.Forms.KeysConverter();
                    ((ToolStripMenuItem)Element).ShortcutKeys = (Keys) converter.ConvertFromString(shortcut);
                }
            }
        }
    }

    /// <summary>
    /// Submenu that behaves like WfMainMenuElement, except its item is not forced visible or
    /// auto-sized.
    /// </summary>
    public class WfMenuElement : WfAMenuButton<ToolStripMenuItem>, IMenuElement<ToolStripMenuItem>
    {
        public WfMenuElement()
            : base()
        {
            Element = new ToolStripMenuItem();
        }

        public override void AddClickAction(System.Action<object> action)
        {
        }

        public void AddItem(object childElement)
        {
            if (childElement is ToolStripItem)
                Element.DropDownItems.Add(childElement as ToolStripItem);
            else
                throw new ArgumentException("Invalid type");
        }

        public IMenuElement<object> CreateChildMenu()
        {
            return new WfMenuElement();
        }

        public IMenuButton<object> CreateChildButton()
        {
            return new WfMenuButton();
        }

        public IMenuObject<object> CreateChildSeparator()
        {
            return new WfMenuSeparator();
        }

        public override bool ShowImage { get; set; }

        public override string Shortcut  { get; set; }
    }

    /// <summary>
    /// Separator wrapper whose Name setter writes directly, without the thread marshalling the
    /// button classes use.
    /// </summary>
    public class WfMenuSeparator : IMenuObject<ToolStripSeparator>
    {
        public WfMenuSeparator()
        {
            Element = new ToolStripSeparator();
        }
        public string Name
        {
            get
            {
                return Element.Name;
            }
            set
            {
                Element.Name = value;
            }
        }

        public ToolStripSeparator Element { get; private set; }
    }
}
