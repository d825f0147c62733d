/*
 * Lets the user pick one or more parameter names from a single-level tree and returns the IDs
 * chosen. SetUserData fills the tree from the supported list and greys names that are already in
 * the current list. When a third argument names the monitoring or settings group, it also greys
 * the IDs found in that group of the device model, which is fetched through the kernel. The grey
 * text colour doubles as the "already present" marker that keeps Add disabled. A search box steps
 * through matching nodes on Enter or Find next, and Add or Cancel writes Result[0] before the
 * dialog closes.
 */
namespace ATV12OperatePanel
{
    using GUILibraryInterfaces;
    using GUILibraryInterfaces.DialogBox;
    using ParametersManager.Architecture;
    using ParametersManager.Valorizations;
    using ParametersManager.Valorizations.Parameters;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;
    using Syncfusion.Windows.Forms.Tools;
    using Syncfusion.Drawing;
    using System.Collections;

    public class ParamSelectParameterDialog : PSDialogBoxGeneric
    {
        private const string LongLabelAttributeName = "LongLabel";
        /// <summary>
        /// AfterSelect compares a node's colour against this value to decide whether it may be
        /// added, so every greying step must use this exact colour.
        /// </summary>
        private readonly Color _existingNodeColor = Color.Gray;
        private IContainer components;
        private Label label1;
        private TextBox tbSearch;
        private Button btnFindNext;
        private Button btnAddOrSelect;
        private Button btnCancel;
        /// <summary>
        /// Holds the matches of the last search, in tree order; FindByText walks it with
        /// searchNodeIndex and rebuilds it only after the search text has changed.
        /// </summary>
        private List<TreeNodeAdv> searchNodeList = new List<TreeNodeAdv>();
        private PSTreeViewAdvn tVParameter;
        private IList<IParameter> supportedParamList;
        private bool searchTextChanged;
        private int searchNodeIndex;
        /// <summary>
        /// Formatted with kernel.DomainId to get the path of the parameter-model element that
        /// supplies the monitoring and settings groups.
        /// </summary>
        private const string MODEL_PATH = "{0}#DEV#Drive#DeviceModule.CD.ParameterModel";
        private const string deviceModelName = "DeviceParameters";
        private string MonitoringGroup = "OperateMonitoringParameters";
        private string SettingGroup = "ParametersListDataSources.TVPS3.Settings";
        /// <summary>
        /// Looked up on first need and then reused for later refreshes of the existing-parameter
        /// lists.
        /// </summary>
        private ParametersManagerBrick provider;
        /// <summary>
        /// Stays empty unless SetUserData receives a third element, and an empty value matches
        /// neither group name, so only currentParameters greys nodes.
        /// </summary>
        private string groupSupported = string.Empty;
        private List<IParameter> existingMonitoringParamList;
        private List<String> existingMonitoringParamsID;
        private List<IParameter> existingSettingParamList;
        private List<String> existingSettingParamsID;
        private IList<string> supportedParameters;
        private IList<string> currentParameters;

        public ParamSelectParameterDialog()
        {
            this.InitializeComponent();
            // These handlers are wired here rather than in InitializeComponent, which only hooks
            // TextChanged and the button clicks.
            this.tbSearch.KeyDown += this.tbSearch_KeyDown;
            this.tVParameter.DoubleClick += tVParameter_DoubleClick;
            this.tVParameter.AfterSelect += this.tVParameter_AfterSelect;
        }

        private void tbSearch_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                // Enter runs the same search step as the Find next button, even while that button
                // is disabled for empty text.
                this.BtnFindNext_Click(null, null);
            }
        }

        private void tVParameter_AfterSelect(object sender, EventArgs e)
        {
            // Only the primary SelectedNode's colour is checked; a non-grey primary enables Add.
            if (this.tVParameter.SelectedNodes.Count > 0 && this.tVParameter.SelectedNode.TextColor != this._existingNodeColor)
            {
                this.btnAddOrSelect.Enabled = true;
            }
            else
            {
                this.btnAddOrSelect.Enabled = false;
            }
        } 

        private void tVParameter_DoubleClick(object sender, EventArgs e)
        {
            try
            {
                // Going through OnButtonClick with the Add button records the selection and closes
                // the dialog, exactly as clicking Add would; a grey node leaves Add disabled, so
                // double-clicking it does nothing.
                if (this.tVParameter.SelectedNode != null && this.btnAddOrSelect.Enabled)
                {
                    this.OnButtonClick(this.btnAddOrSelect, EventArgs.Empty);
                }
            }
            catch { }
        }

        private void BtnFindNext_Click(object sender, EventArgs e)
        {
            this.FindByText();
        }

        /// <summary>
        /// Scans only the nodes of the given collection, with no recursion into children. A node
        /// matches when its text contains the search text ignoring case, so an empty search text
        /// matches every node.
        /// </summary>
        private void FindNodes(TreeNodeAdvCollection treeNodes)
        {
            foreach (TreeNodeAdv node in treeNodes)
            {
                if (node.Text != null)
                {
                    if (node.Text.Equals(this.tbSearch.Text, StringComparison.CurrentCultureIgnoreCase) ||
                        node.Text.ToLower().Contains(tbSearch.Text.ToLower()))
                    {
                        this.searchNodeList.Add(node);
                    }
                }
            }
        }

        /// <summary>
        /// If the node is hidden, climbs to its top-level ancestor and expands that whole branch,
        /// so the node becomes reachable before EnsureVisible scrolls to it.
        /// </summary>
        internal static void _ExpandCurrentNode(TreeNodeAdv node)
        {
            if (node.IsVisible)
            {
                return;
            }

            while (node.Parent != null)
            {
                node = node.Parent;
            }

            node.ExpandAll();
        }

        /// <summary>
        /// Shows one match per call and steps a cursor through the matches. With three matches, the
        /// first call after a text change shows match 0 and sets the index to 1; the next calls
        /// show 1, then 2 (the index wraps to 0), then 0 again. If there are no matches, the search
        /// text turns red and later calls do nothing until the text changes.
        /// </summary>
        private void FindByText()
        {
            // After a text change, the old matches and the cursor are discarded so the list is
            // rebuilt below; both branches do the same reset.
            if (this.searchTextChanged && this.searchNodeList.Count > 0)
            {
                if (this.searchNodeIndex - 1 < 0)
                {
                    this.searchNodeIndex = 0;

                    this.searchNodeList.Clear();
                }
                else
                {
                    this.searchNodeIndex = 0;

                    this.searchNodeList.Clear();
                }
            }

            if (this.searchNodeIndex == 0 && this.searchTextChanged)
            {
                if (this.searchNodeList.Count == 0)
                {
                    this.FindNodes(this.tVParameter.Nodes);

                    if (this.searchNodeList.Count > 0)
                    {
                        this.tbSearch.ForeColor = Color.Black;

                        this.searchNodeList[this.searchNodeIndex].TreeView.SelectedNode = this.searchNodeList[this.searchNodeIndex];

                        this.searchNodeList[this.searchNodeIndex].TreeView.ActiveNode = this.searchNodeList[this.searchNodeIndex];

                        _ExpandCurrentNode(this.searchNodeList[this.searchNodeIndex]);

                        this.searchNodeList[this.searchNodeIndex].TreeView.EnsureVisible(
                            this.searchNodeList[this.searchNodeIndex].TreeView.ActiveNode);
                    }
                    else
                    {
                        this.tbSearch.ForeColor = Color.Red;
                    }
                }

                // From here on, calls with unchanged text take the branch below and reuse the
                // built list.
                this.searchTextChanged = false;

                this.searchNodeIndex = 0;
            }
            else if (this.searchNodeList.Count > 0)
            {
                this.searchNodeList[this.searchNodeIndex].TreeView.SelectedNode = this.searchNodeList[this.searchNodeIndex];

                this.searchNodeList[this.searchNodeIndex].TreeView.ActiveNode = this.searchNodeList[this.searchNodeIndex];

                _ExpandCurrentNode(this.searchNodeList[this.searchNodeIndex]);

                this.searchNodeList[this.searchNodeIndex].TreeView.EnsureVisible(
                    this.searchNodeList[this.searchNodeIndex].TreeView.ActiveNode);
            }

            // Advances the cursor for the next call, wrapping to the first match after the last
            // one; with no matches, the cursor stays at 0.
            if (this.searchNodeList.Count - 1 > this.searchNodeIndex)
            {
                this.searchNodeIndex++;
            }
            else
            {
                this.searchNodeIndex = 0;
            }
        }

        private void TbSearchText_TextChanged(object sender, EventArgs e)
        {
            this.tbSearch.ForeColor = Color.Black;

            // Find next is usable only with non-empty text, and any edit forces the next search to
            // rebuild its matches.
            this.btnFindNext.Enabled = !string.IsNullOrEmpty(this.tbSearch.Text);

            this.searchTextChanged = true;
        }

        /// <summary>
        /// Handles Add, Cancel and the double-click route. Each path clears the search matches and
        /// closes the dialog; a sender that is neither button closes it without setting Result.
        /// </summary>
        private void OnButtonClick(object sender, EventArgs e)
        {
            Button button = sender as Button;

            if (button == this.btnAddOrSelect)
            {
                this.ValidateDialog();
            }
            else if (button == this.btnCancel)
            {
                this.CancelDialog();
            }

            this.searchNodeList.Clear();

            this.CloseDialogBox();
        }

        /// <summary>
        /// Each selected node contributes the text before its first ':' with the spaces trimmed, so
        /// "ABC : text" yields "ABC". Result[0] becomes { List&lt;string&gt;, "OK" }.
        /// </summary>
        private void ValidateDialog()
        {
            List<string> result = new List<string>(tVParameter.SelectedNodes.Count);

            foreach (TreeNodeAdv item in this.tVParameter.SelectedNodes)
            {
                result.Add(item.Text.Split(':')[0].Trim());
            }

            this.Result[0] = new object[] { result, "OK" };
        }

        private void CancelDialog()
        {
            // Unlike the OK result, the Cancel result carries no list, only the marker string.
            this.Result[0] = new object[] { "Cancel" };
        }

        public override void SetUserData(params object[] userData)
        {
            // The base class receives the raw arguments before this dialog reads them, even when
            // they are null.
            base.SetUserData(userData);
            if (userData == null)
            {
                return;
            }

            // A two- or three-element array sets the lists, a third element naming the device model
            // group whose parameters are greyed too; the lists are read through "as List<string>",
            // so any other list type leaves the field null.
            switch (userData.Length)
            {
                case 3:
                    this.groupSupported = userData[2] as string;
                    goto case 2;
                case 2: 
                    {
                        this.supportedParameters = userData[0] as List<string>;
                        this.currentParameters = userData[1] as List<string>;
                    }

                    break;
            }


            // Add starts disabled and is enabled only by AfterSelect once a non-grey node is
            // selected.
            btnAddOrSelect.Enabled = false;
            TreeNodeAdv tvpsNode;
            // Nodes follow the order of supportedParameters, and a name that appears twice
            // produces two nodes; a name also found in currentParameters is greyed as it is added.
            foreach (var name in supportedParameters)
            {
                tvpsNode = new TreeNodeAdv();
                tvpsNode.Text = name;

                this.tVParameter.Nodes.Add(tvpsNode);

                if (this.currentParameters.Contains(name))
                {
                    tvpsNode.TextColor = this._existingNodeColor;
                }
            }
            // Greying happens in two steps: first the group lists are loaded, then the node texts
            // are matched against their IDs, so these two calls must stay in this order.
            this.UpdateExistingParameterList();
            this.UpdateExistingNodesColor();
            if (this.tVParameter.Nodes.Count > 0)
            {
                this.tVParameter.SelectedNode = this.tVParameter.Nodes[0];
            }

            // Multiple selection allows several IDs to be returned at once. HideSelection and the
            // highlight brush keep the selection visible when the tree loses focus.
            this.tVParameter.SelectionMode = TreeSelectionMode.MultiSelectAll;
            this.tVParameter.HideSelection = false;
            this.tVParameter.InactiveSelectedNodeBackground = new BrushInfo(SystemColors.Highlight);
        }

        /// <summary>
        /// Releases the designer container only on explicit disposal, then lets the base dialog
        /// release its own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null) { components.Dispose(); }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout; Add and Cancel share OnButtonClick, and Find next starts disabled
        /// until text is typed.
        /// </summary>
        void InitializeComponent()
        {
            Syncfusion.Windows.Forms.Tools.TreeNodeAdvStyleInfo treeNodeAdvStyleInfo1 = new Syncfusion.Windows.Forms.Tools.TreeNodeAdvStyleInfo();
            this.label1 = new System.Windows.Forms.Label();
            this.tbSearch = new System.Windows.Forms.TextBox();
            this.btnFindNext = new System.Windows.Forms.Button();
            this.btnAddOrSelect = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.tVParameter = new ATV12OperatePanel.PSTreeViewAdvn();
            ((System.ComponentModel.ISupportInitialize)(this.tVParameter)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label1.Location = new System.Drawing.Point(24, 19);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(44, 13);
            this.label1.TabIndex = 10;
            this.label1.Text = "Search:";
            // 
            // tbSearch
            // 
            this.tbSearch.Location = new System.Drawing.Point(83, 16);
            this.tbSearch.Name = "tbSearch";
            this.tbSearch.Size = new System.Drawing.Size(212, 20);
            this.tbSearch.TabIndex = 11;
            this.tbSearch.TextChanged += new System.EventHandler(this.TbSearchText_TextChanged);
            // 
            // btnFindNext
            // 
            this.btnFindNext.BackgroundImage = global::ATV12OperatePanel.Properties.Resources.find_next;
            this.btnFindNext.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.btnFindNext.Enabled = false;
            this.btnFindNext.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.btnFindNext.Location = new System.Drawing.Point(317, 16);
            this.btnFindNext.Name = "btnFindNext";
            this.btnFindNext.Size = new System.Drawing.Size(29, 23);
            this.btnFindNext.TabIndex = 12;
            this.btnFindNext.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.btnFindNext.UseVisualStyleBackColor = true;
            this.btnFindNext.Click += new System.EventHandler(this.BtnFindNext_Click);
            // 
            // btnAddOrSelect
            // 
            this.btnAddOrSelect.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnAddOrSelect.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.btnAddOrSelect.Location = new System.Drawing.Point(109, 359);
            this.btnAddOrSelect.Name = "btnAddOrSelect";
            this.btnAddOrSelect.Size = new System.Drawing.Size(75, 23);
            this.btnAddOrSelect.TabIndex = 13;
            this.btnAddOrSelect.Text = "Add";
            this.btnAddOrSelect.UseVisualStyleBackColor = true;
            this.btnAddOrSelect.Click += new System.EventHandler(this.OnButtonClick);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.btnCancel.Location = new System.Drawing.Point(200, 359);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 14;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.OnButtonClick);
            // 
            // tVParameter
            // 
            treeNodeAdvStyleInfo1.EnsureDefaultOptionedChild = true;
            this.tVParameter.BaseStylePairs.AddRange(new Syncfusion.Windows.Forms.Tools.StyleNamePair[] {
            new Syncfusion.Windows.Forms.Tools.StyleNamePair("Standard", treeNodeAdvStyleInfo1)});
            this.tVParameter.HelpTextControl.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.tVParameter.HelpTextControl.Location = new System.Drawing.Point(0, 0);
            this.tVParameter.HelpTextControl.Name = "helpText";
            this.tVParameter.HelpTextControl.Size = new System.Drawing.Size(49, 15);
            this.tVParameter.HelpTextControl.TabIndex = 0;
            this.tVParameter.HelpTextControl.Text = "help text";
            this.tVParameter.Location = new System.Drawing.Point(37, 53);
            this.tVParameter.Name = "tVParameter";
            this.tVParameter.Size = new System.Drawing.Size(321, 291);
            this.tVParameter.TabIndex = 15;
            this.tVParameter.Text = "psTreeViewAdvn1";
            this.tVParameter.ToolTipControl.BackColor = System.Drawing.SystemColors.Info;
            this.tVParameter.ToolTipControl.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.tVParameter.ToolTipControl.Location = new System.Drawing.Point(0, 0);
            this.tVParameter.ToolTipControl.Name = "toolTip";
            this.tVParameter.ToolTipControl.Size = new System.Drawing.Size(41, 15);
            this.tVParameter.ToolTipControl.TabIndex = 1;
            this.tVParameter.ToolTipControl.Text = "toolTip";
            // 
            // ParamSelectParameterDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tVParameter);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnAddOrSelect);
            this.Controls.Add(this.btnFindNext);
            this.Controls.Add(this.tbSearch);
            this.Controls.Add(this.label1);
            this.Name = "ParamSelectParameterDialog";
            this.PSBackColor.AttributeName = "";
            this.PSBackColor.AttributeType = "";
            this.PSBackColor.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.EQUAL;
            this.PSVisible.AttributeName = "";
            this.PSVisible.AttributeType = "";
            this.PSVisible.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.EQUAL;
            this.PSWidgetIdentifer.AttributeName = "";
            this.PSWidgetIdentifer.AttributeType = "";
            this.PSWidgetIdentifer.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.EQUAL;
            this.Size = new System.Drawing.Size(408, 408);
            ((System.ComponentModel.ISupportInitialize)(this.tVParameter)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Rebuilds the existing-parameter lists from scratch on each call, filling only the pair
        /// that belongs to groupSupported. Any other group value leaves all four lists empty.
        /// </summary>
        private void UpdateExistingParameterList()
        {
            List<IParameter> parameters = new List<IParameter>();

            this.existingMonitoringParamList = new List<IParameter>();
            this.existingMonitoringParamsID = new List<string>();
            this.existingSettingParamList = new List<IParameter>();
            this.existingSettingParamsID = new List<string>();

            if (this.groupSupported == this.MonitoringGroup)
            {
                if (this.provider == null)
                {
                    // The element is looked up only while provider is null, so later calls reuse
                    // the same provider.
                    this.provider = this.kernel.ElementsProvider.GetElement<ParametersManagerBrick>(string.Format(MODEL_PATH, this.kernel.DomainId));
                }

                if (this.provider != null)
                {
                    parameters = this.provider.GetModel(deviceModelName).GetGroup(this.MonitoringGroup).GetParameters() as List<IParameter>;
                    foreach (var param in parameters)
                    {
                        this.existingMonitoringParamList.Add(param);
                    }
                }

                // Copies each parameter ID once, so repeated IDs in the group do not repeat in the
                // lookup list.
                foreach (var param in this.existingMonitoringParamList)
                {
                    if (!this.existingMonitoringParamsID.Contains(param.Id))
                    {
                        this.existingMonitoringParamsID.Add(param.Id);
                    }
                }
            }
            else if (this.groupSupported == this.SettingGroup)
            {
                if (this.provider == null)
                {
                    this.provider = this.kernel.ElementsProvider.GetElement<ParametersManagerBrick>(string.Format(MODEL_PATH, this.kernel.DomainId));
                }

                if (this.provider != null)
                {
                    parameters = this.provider.GetModel(deviceModelName).GetGroup(this.SettingGroup).GetParameters() as List<IParameter>;
                    foreach (var param in parameters)
                    {
                        this.existingSettingParamList.Add(param);
                    }
                }

                foreach (var param in this.existingSettingParamList)
                {
                    if (!this.existingSettingParamsID.Contains(param.Id))
                    {
                        this.existingSettingParamsID.Add(param.Id);
                    }
                }
            }
        }

        /// <summary>
        /// Greys any node whose text, up to its first ':', equals an ID of the selected group. The
        /// part is compared without trimming, so "ABC : text" is checked as "ABC " with the
        /// trailing space. Greying is never undone here, so names already greyed from
        /// currentParameters stay grey.
        /// </summary>
        internal void UpdateExistingNodesColor()
        {
            string[] listItem;
            if (this.groupSupported == this.MonitoringGroup)
            {
                foreach (TreeNodeAdv node in this.tVParameter.Nodes)
                {
                    listItem = node.Text.Split(':');
                    if (this.existingMonitoringParamsID.Contains(listItem[0]))
                    {
                        node.TextColor = this._existingNodeColor;
                    }
                }
            }
            else if (this.groupSupported == this.SettingGroup)
            {
                foreach (TreeNodeAdv node in this.tVParameter.Nodes)
                {
                    listItem = node.Text.Split(':');
                    if (this.existingSettingParamsID.Contains(listItem[0]))
                    {
                        node.TextColor = this._existingNodeColor;
                    }
                }
            }
        }
    }
}
