/*
 * Tests the dialog the way a caller uses it. Open creates a new dialog in a shown Form, sets the
 * kernel and then passes the user data. Each test finds child controls by name and drives them
 * with PerformClick, Text changes, or protected On* methods called through reflection. The dialog
 * and form fields are replaced on every Open. The tree and indexer helpers, Greyed and
 * AssertClosedWith all act on the most recently opened dialog.
 */
namespace ATV12OperatePanel.Tests
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Linq;
    using System.Reflection;
    using System.Windows.Forms;
    using GUILibraryInterfaces;
    using ParametersManager.Architecture;
    using ParametersManager.Valorizations.Parameters;
    using Syncfusion.Windows.Forms.Tools;
    using Xunit;

    /// <summary>
    /// Drives the dialog as its caller does: SetUserData, then its controls found by name in a
    /// shown host form.
    /// </summary>
    public class ParamSelectParameterDialogTests
    {
        private ParamSelectParameterDialog dialog;
        private Form form;

        private TreeViewAdv Tree
        {
            get { return (TreeViewAdv)this.dialog.Controls["tVParameter"]; }
        }

        private Control this[string name]
        {
            get { return this.dialog.Controls[name]; }
        }

        /// <summary>
        /// Names in use are expected in gray and the first node selected. The add button is enabled
        /// only while that first node is not in use.
        /// </summary>
        [Fact]
        public void OpenListsNamesGreysThoseInUseAndSelectsTheFirst()
        {
            this.Open(new List<string> { "ACC", "DEC", "DE" }, new List<string> { "DE" });

            Assert.Equal(new[] { "ACC", "DEC", "DE" }, this.Tree.Nodes.Cast<TreeNodeAdv>().Select(n => n.Text));
            Assert.Equal(new[] { false, false, true }, this.Tree.Nodes.Cast<TreeNodeAdv>().Select(n => n.TextColor == Color.Gray));
            Assert.Same(this.Tree.Nodes[0], this.Tree.SelectedNode);
            Assert.True(this["btnAddOrSelect"].Enabled);

            // Here the first node, "DE", is in use, so the add button is expected to be disabled.
            this.Open(new List<string> { "DE", "ACC" }, new List<string> { "DE" });

            Assert.False(this["btnAddOrSelect"].Enabled);
        }

        /// <summary>
        /// "sP" should match HSP and LSP regardless of case. Enter in the search box acts like Find
        /// Next, and after LSP the search wraps back to HSP.
        /// </summary>
        [Fact]
        public void FindNextSelectsMatchesInTurnWrapsAndMarksNoMatchRed()
        {
            this.Open(new List<string> { "HSP", "ACC", "LSP" }, new List<string>());
            Button findNext = (Button)this["btnFindNext"];
            TextBox search = (TextBox)this["tbSearch"];

            search.Text = "sP";
            Assert.True(findNext.Enabled);
            findNext.PerformClick();
            Assert.Equal("HSP", this.Tree.SelectedNode.Text);
            Raise(search, "OnKeyDown", new KeyEventArgs(Keys.Enter));
            Assert.Equal("LSP", this.Tree.SelectedNode.Text);
            findNext.PerformClick();
            Assert.Equal("HSP", this.Tree.SelectedNode.Text);

            // A search with no match keeps the current selection and turns the text red. The next
            // edit restores black, and empty text disables Find Next.
            search.Text = "zz";
            findNext.PerformClick();
            Assert.Equal(Color.Red, search.ForeColor);
            Assert.Equal("HSP", this.Tree.SelectedNode.Text);
            search.Text = "z";
            Assert.Equal(Color.Black, search.ForeColor);
            search.Text = string.Empty;
            Assert.False(findNext.Enabled);
        }

        /// <summary>
        /// Only the part before ':' is returned, with spaces trimmed: "ACC : Acceleration" gives
        /// ACC. Nodes[0] is already selected, so adding Nodes[2] makes the selection ACC plus HSP.
        /// </summary>
        [Fact]
        public void AddWritesTheSelectedNamesWithOkAndCloses()
        {
            this.Open(new List<string> { "ACC : Acceleration", "DEC", "HSP:High speed" }, new List<string>());
            this.Tree.SelectedNodes.Add(this.Tree.Nodes[2]);

            ((Button)this["btnAddOrSelect"]).PerformClick();

            this.AssertClosedWith(new List<string> { "ACC", "HSP" }, "OK");

            this.Open(new List<string> { "ACC", "DEC" }, new List<string>());
            // Setting SelectedNode makes DEC the only selected node.
            this.Tree.SelectedNode = this.Tree.Nodes[1];

            Raise(this.Tree, "OnDoubleClick", EventArgs.Empty);

            this.AssertClosedWith(new List<string> { "DEC" }, "OK");

            // Double-clicking a name that is in use must not close the form or write a result.
            this.Open(new List<string> { "ACC", "DEC" }, new List<string> { "DEC" });
            this.Tree.SelectedNode = this.Tree.Nodes[1];

            Raise(this.Tree, "OnDoubleClick", EventArgs.Empty);

            Assert.False(this.form.IsDisposed);
            Assert.Null(this.dialog.Result[0]);
        }

        [Fact]
        public void CancelWritesCancelAndCloses()
        {
            this.Open(new List<string> { "ACC" }, new List<string>());

            ((Button)this["btnCancel"]).PerformClick();

            this.AssertClosedWith("Cancel");
        }

        /// <summary>
        /// The kernel's domain id 7 gives the registration path. The group passed in the user data
        /// adds its parameter ids to the grayed names. In the first case HSP is grayed by the group
        /// and LSP by the in-use list, so the first node is grayed and the add button is off. An
        /// unknown group grays nothing.
        /// </summary>
        [Fact]
        public void NamesHeldInTheModelGroupAreGreyed()
        {
            Kernel kernel = new Kernel(7);
            ParametersManagerBrick brick = new ParametersManagerBrick();
            kernel.ElementsProvider.Register("7#DEV#Drive#DeviceModule.CD.ParameterModel", brick);
            brick.GetModel("DeviceParameters").GetGroup("OperateMonitoringParameters").AddParameter(new Parameter("HSP"));
            brick.GetModel("DeviceParameters").GetGroup("ParametersListDataSources.TVPS3.Settings").AddParameter(new Parameter("ACC"));
            List<string> supported = new List<string> { "HSP", "ACC", "LSP" };

            this.Open(supported, new List<string> { "LSP" }, "OperateMonitoringParameters", kernel);
            Assert.Equal(new[] { true, false, true }, this.Greyed());
            Assert.False(this["btnAddOrSelect"].Enabled);

            this.Open(supported, new List<string>(), "ParametersListDataSources.TVPS3.Settings", kernel);
            Assert.Equal(new[] { false, true, false }, this.Greyed());

            this.Open(supported, new List<string>(), "OtherGroup", kernel);
            Assert.Equal(new[] { false, false, false }, this.Greyed());
        }

        /// <summary>
        /// The method is looked up on Control, where the protected On* methods are declared;
        /// invoking it still reaches any override on the control.
        /// </summary>
        private static void Raise(Control control, string method, EventArgs e)
        {
            typeof(Control).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { e });
        }

        /// <summary>
        /// Most tests pass a null kernel. The form is shown without being modal, so that closing it
        /// disposes it; AssertClosedWith checks this through IsDisposed.
        /// </summary>
        private void Open(List<string> supported, List<string> current, string group = null, Kernel kernel = null)
        {
            this.dialog = new ParamSelectParameterDialog();
            this.dialog.SetKernel(kernel);
            this.dialog.SetUserData(group == null ? new object[] { supported, current } : new object[] { supported, current, group });
            this.form = new Form();
            this.form.Controls.Add(this.dialog);
            this.form.Show();
        }

        private bool[] Greyed()
        {
            return this.Tree.Nodes.Cast<TreeNodeAdv>().Select(n => n.TextColor == Color.Gray).ToArray();
        }

        /// <summary>
        /// The params array lets one argument stand for the whole result; for example, ("Cancel")
        /// is compared with {"Cancel"} element by element.
        /// </summary>
        private void AssertClosedWith(params object[] result)
        {
            Assert.True(this.form.IsDisposed);
            Assert.Equal(result, (object[])this.dialog.Result[0]);
        }
    }
}
