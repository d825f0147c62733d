// Stand-in for Syncfusion's Windows Forms tree (Syncfusion.Windows.Forms.Tools, Syncfusion.Drawing),
// which no registry here serves. System.Windows.Forms.TreeView and TreeNode do the drawing,
// scrolling and expanding; this adds the multi-selection and the members that the dialog uses.
namespace Syncfusion.Drawing
{
    using System.Drawing;

    /// <summary>
    /// A solid brush of one colour.
    /// </summary>
    public class BrushInfo
    {
        public BrushInfo(Color color)
        {
            this.Color = color;
        }

        public Color Color { get; }
    }
}

namespace Syncfusion.Windows.Forms.Tools
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using Syncfusion.Drawing;

    public enum TreeSelectionMode
    {
        Single,
        MultiSelectAll,
    }

    public class TreeNodeAdvStyleInfo
    {
        public bool EnsureDefaultOptionedChild { get; set; }
    }

    public class StyleNamePair
    {
        /// <summary>
        /// Names a base style; the stand-in draws every node with TreeView's own style.
        /// </summary>
        public StyleNamePair(string name, TreeNodeAdvStyleInfo style)
        {
        }
    }

    /// <summary>
    /// A tree node whose TextColor is its text colour.
    /// </summary>
    public class TreeNodeAdv : TreeNode
    {
        public Color TextColor
        {
            get { return this.ForeColor; }
            set { this.ForeColor = value; }
        }

        public new TreeNodeAdv Parent
        {
            get { return (TreeNodeAdv)base.Parent; }
        }

        public new TreeViewAdv TreeView
        {
            get { return (TreeViewAdv)base.TreeView; }
        }
    }

    /// <summary>
    /// The top-level nodes of a TreeViewAdv, kept in the TreeView's own node collection.
    /// </summary>
    public class TreeNodeAdvCollection : IEnumerable
    {
        private readonly TreeNodeCollection nodes;

        internal TreeNodeAdvCollection(TreeNodeCollection nodes)
        {
            this.nodes = nodes;
        }

        public int Count
        {
            get { return this.nodes.Count; }
        }

        public TreeNodeAdv this[int index]
        {
            get { return (TreeNodeAdv)this.nodes[index]; }
        }

        public void Add(TreeNodeAdv node)
        {
            this.nodes.Add(node);
        }

        public IEnumerator GetEnumerator()
        {
            return this.nodes.GetEnumerator();
        }
    }

    /// <summary>
    /// A TreeView with a list of selected nodes. SelectedNode is the focused node; with
    /// MultiSelectAll, Ctrl+click adds or removes a node and Shift+click selects the range from
    /// the last clicked node.
    /// </summary>
    public class TreeViewAdv : TreeView, ISupportInitialize
    {
        private readonly List<TreeNodeAdv> selectedNodes = new List<TreeNodeAdv>();
        private readonly TreeNodeAdvCollection nodes;
        private BrushInfo inactiveSelectedNodeBackground;
        private TreeNodeAdv anchorNode;
        private bool selectingInCode;
        private bool afterSelectRaised;

        public TreeViewAdv()
        {
            this.nodes = new TreeNodeAdvCollection(base.Nodes);
        }

        public TreeSelectionMode SelectionMode { get; set; }

        public List<StyleNamePair> BaseStylePairs { get; } = new List<StyleNamePair>();

        public Label HelpTextControl { get; } = new Label();

        public Label ToolTipControl { get; } = new Label();

        public new TreeNodeAdvCollection Nodes
        {
            get { return this.nodes; }
        }

        public List<TreeNodeAdv> SelectedNodes
        {
            get { return this.selectedNodes; }
        }

        /// <summary>
        /// Paints the selected nodes other than the focused one.
        /// </summary>
        public BrushInfo InactiveSelectedNodeBackground
        {
            set
            {
                this.inactiveSelectedNodeBackground = value;
                this.PaintSelection();
            }
        }

        /// <summary>
        /// The focused node; setting it makes it the only selected node and raises AfterSelect,
        /// whether or not the control has a window yet.
        /// </summary>
        public new TreeNodeAdv SelectedNode
        {
            get
            {
                return (TreeNodeAdv)base.SelectedNode;
            }

            set
            {
                this.selectedNodes.Clear();
                if (value != null)
                {
                    this.selectedNodes.Add(value);
                }

                this.anchorNode = value;
                this.afterSelectRaised = false;
                this.FocusNode(value);
                if (!this.afterSelectRaised)
                {
                    this.OnAfterSelect(new TreeViewEventArgs(value));
                }
            }
        }

        /// <summary>
        /// The focused node; setting it moves the focus and leaves the selection as it is.
        /// </summary>
        public TreeNodeAdv ActiveNode
        {
            get { return this.SelectedNode; }
            set { this.FocusNode(value); }
        }

        public void EnsureVisible(TreeNodeAdv node)
        {
            node.EnsureVisible();
        }

        void ISupportInitialize.BeginInit()
        {
        }

        void ISupportInitialize.EndInit()
        {
        }

        protected override void OnAfterSelect(TreeViewEventArgs e)
        {
            this.afterSelectRaised = true;
            if (!this.selectingInCode)
            {
                this.SelectByUser((TreeNodeAdv)e.Node);
            }

            base.OnAfterSelect(e);
        }

        private static void AddAll(TreeNodeCollection nodes, List<TreeNodeAdv> all)
        {
            foreach (TreeNodeAdv node in nodes)
            {
                all.Add(node);
                AddAll(node.Nodes, all);
            }
        }

        private void FocusNode(TreeNodeAdv node)
        {
            this.selectingInCode = true;
            base.SelectedNode = node;
            this.selectingInCode = false;
            this.PaintSelection();
        }

        private void SelectByUser(TreeNodeAdv node)
        {
            bool multiSelect = this.SelectionMode == TreeSelectionMode.MultiSelectAll;
            if (multiSelect && (Control.ModifierKeys & Keys.Control) != 0)
            {
                if (!this.selectedNodes.Remove(node))
                {
                    this.selectedNodes.Add(node);
                }

                this.anchorNode = node;
            }
            else if (multiSelect && (Control.ModifierKeys & Keys.Shift) != 0 && this.anchorNode != null)
            {
                List<TreeNodeAdv> all = new List<TreeNodeAdv>();
                AddAll(base.Nodes, all);
                int from = all.IndexOf(this.anchorNode);
                int to = all.IndexOf(node);
                this.selectedNodes.Clear();
                this.selectedNodes.AddRange(all.GetRange(Math.Min(from, to), Math.Abs(to - from) + 1));
            }
            else
            {
                this.selectedNodes.Clear();
                this.selectedNodes.Add(node);
                this.anchorNode = node;
            }

            this.PaintSelection();
        }

        private void PaintSelection()
        {
            Color color = this.inactiveSelectedNodeBackground == null ? Color.Empty : this.inactiveSelectedNodeBackground.Color;
            List<TreeNodeAdv> all = new List<TreeNodeAdv>();
            AddAll(base.Nodes, all);
            foreach (TreeNodeAdv node in all)
            {
                bool painted = node != base.SelectedNode && this.selectedNodes.Contains(node);
                node.BackColor = painted ? color : Color.Empty;
            }
        }
    }
}
