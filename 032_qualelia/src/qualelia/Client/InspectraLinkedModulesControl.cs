/*
 * Shows an Inspectra module's markers in a marker tree under a label, for the page
 * (IOManagerControlBase) whose configured module it is. After construction a link call fills the
 * tree. It puts the tree into linked-modules mode and hands it the module's marker dictionary, and
 * with an edited profile also that profile and its per-marker offsets. It then fills the tree and
 * has it run its marker-value calls.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml;
using cytaRio.Shared;
using cytaRio.Shared.Inspectra;
using cytaRio.Shared.Preprocessing;
using qualelia.Logging;
using qualelia.FFT.Managed;
using qualelia.View.FFT;

namespace qualelia.Client
{
	internal class InspectraLinkedModulesControl : UserControl
	{
		private IOManagerControlBase _parent;
		private System.ComponentModel.IContainer components;
		
		private Label _labelSelectMarkers;
		private MarkerTreeView _markerTreeView;
		
		internal InspectraLinkedModulesControl()
		{
			InitializeComponent();
		}
		
		/// <summary>
		/// Fills the tree from the module's own marker set. Throws when the configured module is
		/// not an IocInspectra.
		/// </summary>
		internal void ConfigurationControlLink(IOManagerControlBase parent)
		{
			_parent = parent;
			
			IocInspectra inspectraModule = parent.GetConfigModule() as IocInspectra;
			_markerTreeView.LinkedModulesMode = true;
			_markerTreeView.Module = inspectraModule;
			_markerTreeView.MarkerDictionary = inspectraModule.MarkersForOffset;
			_markerTreeView.FillMarkerTreeView();
			// Comes after the fill, so the tree's marker-value calls work on the markers just set.
			this.DoCallsOnMarkerValueChange();
		}

		/// <summary>
		/// Unlike the other overload this refills from the edited profile and its per-marker
		/// offsets, and marks the markers tab as opened.
		/// </summary>
		internal void ConfigurationControlLink(IOManagerControlBase parent, EditedInspectraProfile editedProfile)
		{
			_parent = parent;
			
			IocInspectra inspectraModule = parent.GetConfigModule() as IocInspectra;
			_markerTreeView.LinkedModulesMode = true;
			_markerTreeView.MarkerDictionary = inspectraModule.MarkersForOffset;
			_markerTreeView.RealProfile = editedProfile.Profile;
			_markerTreeView.OffsetForEachMarkerValue = editedProfile.OffsetForEachMarkerValue;
			_markerTreeView.RefillMarkerTreeView();
			this.DoCallsOnMarkerValueChange();
			this.SetMarkersTabWasOpened();
		}
        
		public void DoCallsOnMarkerValueChange()
		{
			this._markerTreeView.DoCallsOnMarkerValueChange();
		}

		private void SetMarkersTabWasOpened()
		{
			this._markerTreeView.MarkersTabWasOpened = true;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
				components.Dispose();
			base.Dispose(disposing);
		}
        
		/// <summary>
		/// The tree starts with no module, dictionary or offsets and with the markers tab not yet
		/// opened; a link call sets these. Texts and layout come from the resources under the names
		/// labelSelectMarkers, markerTree and $this.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(InspectraLinkedModulesControl));
			this._labelSelectMarkers = new System.Windows.Forms.Label();
			this._markerTreeView = new MarkerTreeView();
			this.SuspendLayout();
			// 
			// labelSelectMarkers
			// 
			resources.ApplyResources(this._labelSelectMarkers, "labelSelectMarkers");
			this._labelSelectMarkers.Name = "labelSelectMarkers";
			// 
			// markerTree
			// 
			resources.ApplyResources(this._markerTreeView, "markerTree");
			this._markerTreeView.MarkersTabWasOpened = false;
			this._markerTreeView.Module = null;
			this._markerTreeView.MarkerDictionary = null;
			this._markerTreeView.OffsetForEachMarkerValue = null;
			this._markerTreeView.Name = "markerTree";
			// 
			// $this
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this._labelSelectMarkers);
			this.Controls.Add(this._markerTreeView);
			this.Name = "InspectraLinkedModulesControl";
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
