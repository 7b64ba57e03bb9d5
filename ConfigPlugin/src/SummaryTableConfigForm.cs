/*
 * Shows a check-box tree of sections and their parameters and copies the ticks into the settings'
 * enable flags. prvCreateSummaryTree fills the tree from the settings when the form is built.
 * prvReadSummaryTree writes the ticks back when the form closes and when it is disposed. The two
 * methods skip the same sections and filter parameters by the same test, because nodes are matched
 * back to settings purely by position. prvIsItSummaryTable picks which flag is used: pubEnable for
 * the summary table, pubEnableInPropertyGrid otherwise.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;


namespace ConfigPlugin
{
	/// <summary>
	/// Descriptors call this with their section and parameter counts, the new value as text, and
	/// false for parEraseOldValue.
	/// </summary>
	public delegate bool OnChangeValue(int parSectionCount,int parParameterCount,string parValue,bool parEraseOldValue);

	public class SummaryTableConfigForm : System.Windows.Forms.Form
	{
		private TreeView prvSummaryTableConfigTreeView;
		
		FullSectionInfo[] prvFullSectionInfo;
		ConfigControlSettingsNmSp.ConfigControlSettings prvConfigControlSettings;
		int prvSectionNumber ;
		bool prvFullMode,prvIsItSummaryTable;
		string prvCaption;
		//---------------------------------------------------------------
		
		private void prvReadSummaryTree()
		{
			// Counts only sections that got a node, so it stays in step with the tree's root
			// nodes.
			int SectionNodeIndex = 0;
			for(int i=0;i<prvSectionNumber;i++)
			{
				FullSectionInfo TempFullSectionInfo = prvFullSectionInfo[i];
				// Sections with a nonzero pubIndexableSectionCount get no node here or in
				// prvCreateSummaryTree.
				if(TempFullSectionInfo.pubIndexableSectionCount == 0)
				{
					string SectionName = TempFullSectionInfo.pubSectionName;
					int Index = prvConfigControlSettings.pubFindSection(SectionName);
					ConfigControlSettingsNmSp.SectionSettings TempSectionSettings
						= (ConfigControlSettingsNmSp.SectionSettings) prvConfigControlSettings.pubSections[Index];
					int ParameterCount = TempFullSectionInfo.pubParameter_Info.Length;
					TreeNode TempSectionTreeNode = prvSummaryTableConfigTreeView.Nodes[SectionNodeIndex];
					if(prvIsItSummaryTable)
					     TempSectionSettings.pubEnable               = TempSectionTreeNode.Checked;
					else TempSectionSettings.pubEnableInPropertyGrid = TempSectionTreeNode.Checked;
					int ParameterNodeIndex = 0;
					for(int j=0;j<ParameterCount;j++)
					{						
						FullParameter_Info TempFullParameterInfo     = TempFullSectionInfo.pubParameter_Info[j];
						int TempParameterIndex                       = TempSectionSettings.pubFindParameter(TempFullSectionInfo.pubParameter_Info[j].pubParameterAlias);
						ConfigControlSettingsNmSp.ParameterSettings TempParameterSettings 
							= (ConfigControlSettingsNmSp.ParameterSettings) TempSectionSettings.pubParameters[TempParameterIndex];
						// A parameter is listed only if enabled, not private unless in full mode,
						// and not summary-only while editing the property-grid flags; this must
						// match the test in prvCreateSummaryTree.
						if((TempFullParameterInfo.pubParameterEnable) &&
							((prvFullMode) || (TempFullParameterInfo.pubParameterAccessibility != "private")) &&							
							(!(prvIsItSummaryTable) && TempFullParameterInfo.pubShowOnlyInTheSummary) == false)
						{
							if(prvIsItSummaryTable)
								 TempParameterSettings.pubEnable = TempSectionTreeNode.Nodes[ParameterNodeIndex].Checked;
							else TempParameterSettings.pubEnableInPropertyGrid = TempSectionTreeNode.Nodes[ParameterNodeIndex].Checked;
							// Advances only for listed parameters; e.g. with A shown, B private
							// and hidden, C shown, nodes 0 and 1 map to A and C.
							ParameterNodeIndex++;
						}
					}
					SectionNodeIndex++;
				}
			}
		}
		//---------------------------------------------------------------
		private void prvCreateSummaryTree()
		{	
					
			for(int i=0;i<prvSectionNumber;i++)
			{
				FullSectionInfo TempFullSectionInfo = prvFullSectionInfo[i];
				if(TempFullSectionInfo.pubIndexableSectionCount == 0)
				{
					
					string SectionName = TempFullSectionInfo.pubSectionName;
					int Index = prvConfigControlSettings.pubFindSection(SectionName);
					ConfigControlSettingsNmSp.SectionSettings TempSectionSettings
						= (ConfigControlSettingsNmSp.SectionSettings) prvConfigControlSettings.pubSections[Index];

					int ParameterCount = TempFullSectionInfo.pubParameter_Info.Length;
					ArrayList Children = new ArrayList();
					for(int j=0;j<ParameterCount;j++)
					{						
						FullParameter_Info TempFullParameterInfo     = TempFullSectionInfo.pubParameter_Info[j];
						int TempParameterIndex                       = TempSectionSettings.pubFindParameter(TempFullSectionInfo.pubParameter_Info[j].pubParameterAlias);
						ConfigControlSettingsNmSp.ParameterSettings TempParameterSettings 
							= (ConfigControlSettingsNmSp.ParameterSettings) TempSectionSettings.pubParameters[TempParameterIndex];
						if((TempFullParameterInfo.pubParameterEnable) &&
							((prvFullMode) || (TempFullParameterInfo.pubParameterAccessibility != "private")) &&							
							(!(prvIsItSummaryTable) && TempFullParameterInfo.pubShowOnlyInTheSummary) ==false)
						{
							TreeNode ParameterTreeNode = new TreeNode(TempFullParameterInfo.pubParameterAlias);
							if(prvIsItSummaryTable)
								ParameterTreeNode.Checked  = TempParameterSettings.pubEnable;
							else ParameterTreeNode.Checked = TempParameterSettings.pubEnableInPropertyGrid;
							
							Children.Add(ParameterTreeNode);
						}
					}
					// Section nodes are added in the order of prvFullSectionInfo, which
					// prvReadSummaryTree relies on.
					TreeNode SectionTreeNode = new TreeNode(SectionName,(TreeNode[]) Children.ToArray(typeof(TreeNode)));
					if(prvIsItSummaryTable)
					     SectionTreeNode.Checked  = TempSectionSettings.pubEnable;
					else SectionTreeNode.Checked  = TempSectionSettings.pubEnableInPropertyGrid;

					prvSummaryTableConfigTreeView.Nodes.Add(SectionTreeNode);
				}
			}
		}
		//------------------------------------------------------------------------
		
		private System.ComponentModel.Container components = null;

		public SummaryTableConfigForm(ConfigControlSettingsNmSp.ConfigControlSettings parConfigControlSettings,
			FullSectionInfo[] parFullSectionInfo,int parSectionNumber,bool parFullMode,bool parIsItSummaryTable,string parCaption)
		{
			// Runs first so the tree view exists before prvCreateSummaryTree fills it; the caption
			// then replaces the designer's title.
			InitializeComponent();
			prvFullSectionInfo        = parFullSectionInfo;
			prvConfigControlSettings  = parConfigControlSettings;
			prvSectionNumber          = parSectionNumber;
			prvFullMode               = parFullMode;
			prvIsItSummaryTable       = parIsItSummaryTable;
			prvCaption                = parCaption;
			this.Text                 = prvCaption;
			prvCreateSummaryTree();
		}
		protected override void Dispose(bool disposing)
		{
			// Copies the ticks back before the tree view is disposed by the base call.
			prvReadSummaryTree();
			if(disposing)
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		private void InitializeComponent()
		{
			this.prvSummaryTableConfigTreeView = new System.Windows.Forms.TreeView();
			this.SuspendLayout();
			// 
			// prvSummaryTableConfigTreeView
			// 
			this.prvSummaryTableConfigTreeView.CheckBoxes = true;
			this.prvSummaryTableConfigTreeView.Dock = System.Windows.Forms.DockStyle.Fill;
			this.prvSummaryTableConfigTreeView.ImageIndex = -1;
			this.prvSummaryTableConfigTreeView.Location = new System.Drawing.Point(0, 0);
			this.prvSummaryTableConfigTreeView.Name = "prvSummaryTableConfigTreeView";
			this.prvSummaryTableConfigTreeView.SelectedImageIndex = -1;
			this.prvSummaryTableConfigTreeView.Size = new System.Drawing.Size(292, 266);
			this.prvSummaryTableConfigTreeView.TabIndex = 0;
			// 
			// SummaryTableConfigForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(292, 266);
			this.Controls.Add(this.prvSummaryTableConfigTreeView);
			this.Name = "SummaryTableConfigForm";
			this.Text = "Summary Table Configuration";
			this.Closed += new System.EventHandler(this.SummaryTableConfigForm_Closed);
			this.ResumeLayout(false);

		}
		//------------------------------------------------------------------------

		private void SummaryTableConfigForm_Closed(object sender, System.EventArgs e)
		{
			prvReadSummaryTree();
		}
	}
}
