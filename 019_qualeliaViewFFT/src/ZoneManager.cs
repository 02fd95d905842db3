/*
 * Keeps the two sets of chart zones of a spectrum view, yZones built from VerticalZoneSettings and
 * xZones built from DeltaZoneSettings, and reconciles them with settings objects keyed by zone Id.
 * ApplySettings updates zones whose Id matches, drops zones with no match and creates zones for
 * settings whose Id is -1. UpdateBandZones derives the band zones of each spectrum curve from its
 * calculation metadata and passes the result through that same ApplySettings. Time advances,
 * buffer resets and disposal are forwarded to every zone, y zones first, and the query methods
 * turn zones into ZoneData arrays or read them from stored curve data.
 */
using qualelia.Client.Data;
using qualelia.Client.View;
using qualelia.View.Utility;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Xml;

namespace qualelia.View.FFT
{
	public class ZoneManager
	{
		/// <summary>
		/// Vertical zones; CreateSettings casts their settings to VerticalZoneSettings.
		/// </summary>
		List<IZone> yZones;
		/// <summary>
		/// Delta zones, covering both band zones (BandNumber &gt;= 0) and event zones; several
		/// methods cast each entry to DeltaZone.
		/// </summary>
		List<IZone> xZones;

		Manager manager;
		public ZoneManager(Manager manager)
		{
			this.manager = manager;

			yZones = new List<IZone>();
			xZones = new List<IZone>();
		}

		/// <summary>
		/// Disposes every zone but leaves both lists filled.
		/// </summary>
		public void Dispose(DelayProvider provider)
		{
			foreach (IZone z in yZones)
				z.Dispose(provider);

			foreach (IZone z in xZones)
				z.Dispose(provider);
		}

		public ZoneManagerSettings CreateSettings()
		{
			ZoneManagerSettings settings = new ZoneManagerSettings();
			foreach (IZone zone in yZones)
				settings.ySettings.Add((VerticalZoneSettings)zone.SettingsClone());

			foreach (IZone zone in xZones)
				settings.xSettings.Add((DeltaZoneSettings)zone.SettingsClone());

			return settings;
		}

		public void SaveToXml(XmlTextWriter xmlOut)
		{
			ZoneManagerSettings settings = CreateSettings();
			settings.SaveToXml(xmlOut);
		}

		public void ApplySettings(ZoneManagerSettings settings, DelayProvider provider, SettingsActions actions, ManagerUpdatedObject managerUpdatedObject)
		{
			List<IZoneSettings> oldFeatureZones = null;
			List<IZoneSettings> oldInspectraZones = null;
			// On an offline host the settings in force before the change are cloned so they can be
			// compared afterwards.
			if (manager.View.OfflineHost)
			{
				oldFeatureZones = new List<IZoneSettings>();
				oldInspectraZones = new List<IZoneSettings>();
				foreach (IZone z in this.xZones)
					oldFeatureZones.Add(z.SettingsClone());
				foreach (IZone z in this.yZones)
					oldInspectraZones.Add(z.SettingsClone());
			}

			// The typed lists are copied into IZoneSettings lists for the shared private
			// ApplySettings; the settings objects themselves are passed on, so new ones get their
			// Id set in place.
			List<IZoneSettings> newSettings = new List<IZoneSettings>(settings.ySettings.Count);
			settings.ySettings.ForEach(zs => newSettings.Add(zs));
			ApplySettings(this.yZones, newSettings, provider);

			newSettings = new List<IZoneSettings>(settings.xSettings.Count);
			settings.xSettings.ForEach(dzs => newSettings.Add(dzs));
			ApplySettings(this.xZones, newSettings, provider);

			if (manager.View.OfflineHost)
			{
				// The zone lists are compared by position: a different count, or any entry that
				// differs by EqualsNotOverride, asks for offline data to be cleared.
				bool samesettings = xZones.Count == oldFeatureZones.Count && yZones.Count == oldInspectraZones.Count;
				if (samesettings)
				{
					for (int i = 0; i < xZones.Count; i++)
					{
						if (!xZones[i].SettingsClone().EqualsNotOverride(oldFeatureZones[i]))
						{
							samesettings = false;
							break;
						}
					}
					if (samesettings)
					{
						for (int i = 0; i < yZones.Count; i++)
						{
							if (!yZones[i].SettingsClone().EqualsNotOverride(oldInspectraZones[i]))
							{
								samesettings = false;
								break;
							}
						}
					}
				}
				if (!samesettings)
				{
					actions.clearAllDataOffline = true;
				}
			}
			// Always flagged, even when nothing changed.
			managerUpdatedObject.ZoneManager = true;
		}

		/// <summary>
		/// Returns the lowest non-negative Id not in use: ids {1,2} give 0, ids {0,2} give 1, and
		/// ids {0,1} give 2 through the final return.
		/// </summary>
		int NewId(List<IZone> zones)
		{
			for (int i = 0; i < zones.Count; i++)
			{
				if (zones.Exists(z => z.Id == i)) continue;
				return i;
			}
			return zones.Count;
		}

		/// <summary>
		/// Reconciles zoneList with settingsList by Id; zones to remove are collected first because
		/// zoneList can't be changed while it is being enumerated.
		/// </summary>
		void ApplySettings(List<IZone> zoneList, List<IZoneSettings> settingsList, DelayProvider provider)
		{
			List<IZone> zonesToRemove = new List<IZone>();
			foreach (IZone zone in zoneList)
			{
				IZoneSettings updatedZoneSettings = settingsList.Find(s => s.Id == zone.Id);
				if (updatedZoneSettings == null)
				{
					zonesToRemove.Add(zone);
				}
				else
				{
					zone.ApplySettings(updatedZoneSettings, provider);
				}
			}

			foreach (IZone zoneToRemove in zonesToRemove)
			{
				zoneList.Remove(zoneToRemove);
				zoneToRemove.Dispose(provider);
			}

			// Settings with Id -1 are new; each zone is added before NewId runs for the next one,
			// so two new zones never share an Id.
			List<IZoneSettings> newZoneSettings = settingsList.FindAll(s => s.Id == -1);
			foreach (IZoneSettings newZoneSetting in newZoneSettings)
			{
				newZoneSetting.Id = NewId(zoneList);
				// The settings type decides the zone class: VerticalZoneSettings gives a
				// VerticalZone, and anything else gives a DeltaZone.
				if (newZoneSetting is VerticalZoneSettings)
					zoneList.Add(new VerticalZone(newZoneSetting, manager, provider));
				else
					zoneList.Add(new DeltaZone(newZoneSetting, manager, provider));
			}

		}

		/// <summary>
		/// Both AdvanceTime overloads forward to every zone, vertical zones first.
		/// </summary>
		public void AdvanceTime(AdvanceInfo[] advanceInfos)
		{
			foreach (IZone zone in yZones)
				zone.Update(advanceInfos);
			
			foreach (IZone zone in xZones)
				zone.Update(advanceInfos);
		}

		public void AdvanceTime(long timeRef)
		{
			foreach (IZone zone in yZones)
				zone.Update(timeRef);

			foreach (IZone zone in xZones)
				zone.Update(timeRef);
		}

		public void ResetBuffers()
		{
			foreach (IZone zone in yZones)
				zone.ResetBuffers();

			foreach (IZone zone in xZones)
				zone.ResetBuffers();
		}

		/// <summary>
		/// Builds one ZoneData per zone; whether the zones have their own maximum is decided by the
		/// first zone alone.
		/// </summary>
		ZoneData[] GetCurrentData(List<IZone> zones, TimeRange timeRange , InspectraBandValueRetriever inspectraBandValueRetriever = null)
		{
			ZoneData[] curZones = new ZoneData[zones.Count];
			if (curZones.Length == 0) return curZones;

			bool hasMax = zones[0] is IZoneWithMax;
			for (int i = 0; i < zones.Count; i++)
			{
				// Band zones of a spectrum take their bounds from the band value retriever instead
				// of the time range.
				if (zones[i] is IDeltaZoneInspectra idz && idz.IsInspectraZone)
				{
					curZones[i] = new ZoneData(zones[i].Color, idz.GetMin(inspectraBandValueRetriever), idz.GetMax(inspectraBandValueRetriever), true);
				}
				else
				{
					curZones[i] = new ZoneData(zones[i].Color, zones[i].GetMin(timeRange), hasMax ? (zones[i] as IZoneWithMax).GetMax(timeRange) : 0, false);
				}
			}

			// After sorting, zones without their own maximum reach up to the next entry's min, and
			// the last reaches double.MaxValue; for example, sorted mins 10, 20 and 30 give ranges
			// 10 to 20, 20 to 30 and 30 to MaxValue.
			Array.Sort(curZones);
			if (!hasMax)
			{
				for (int i = 0; i < curZones.Length-1; i++)
					curZones[i].max = curZones[i + 1].min;
				curZones[curZones.Length - 1].max = double.MaxValue;
			}
			return curZones;
		}

		/// <summary>
		/// Returns the zones already stored with the curve's data for a record; a missing curve or
		/// missing record data gives an empty array.
		/// </summary>
		public ZoneData[] GetCurrentXData(Guid curveId, int record)
		{
			var curve = manager.AcManager.GetCurveWithCurveId(curveId);
			if (curve == null) return new ZoneData[0];
			var data = curve.GetCurveData(record);
			if (data == null) return new ZoneData[0];
			return data.ZonesX;
		}
		/// <summary>
		/// Same lookup, returning the stored y zones.
		/// </summary>
		public ZoneData[] GetCurrentYData(Guid curveId, int record)
		{
			var curve = manager.AcManager.GetCurveWithCurveId(curveId);
			if (curve == null) return new ZoneData[0];
			var data = curve.GetCurveData(record);
			if (data == null) return new ZoneData[0];
			return data.ZoneManagerOnlyYZones;
		}
		/// <summary>
		/// Only delta zones that are enabled and have either no curve id or this curve's id are
		/// counted.
		/// </summary>
		public ZoneData[] GetCurrentZones_X(Guid curveId, TimeRange timeRange, InspectraBandValueRetriever inspectraBandValueRetriever = null)
		{
			List<IZone> zones = GetDeltaZonesRequired(curveId);
			return GetCurrentData(zones, timeRange, inspectraBandValueRetriever);
		}
		/// <summary>
		/// Uses all x zones, disabled ones included.
		/// </summary>
		public ZoneData[] GetCurrentZones_X(TimeRange timeRange)
		{
			return GetCurrentData(xZones,timeRange);
		}
		List<IZone> GetDeltaZonesRequired(Guid curveId)
		{
			List<IZone> zones = new List<IZone>();
			for (int i = 0; i < xZones.Count; i++)
			{
				DeltaZone zone = xZones[i] as DeltaZone;
				if (zone.Disabled) continue;
				if (zone.CurveChannelId == Guid.Empty || zone.CurveChannelId.Equals(curveId))
					zones.Add(zone);
			}
			return zones;
		}
		public ZoneData[] GetCurrentZones_Y(TimeRange timeRange)
		{
			return GetCurrentData(yZones, timeRange);
		}

		/// <summary>
		/// Appends non-empty channel ids, x zones first, without removing duplicates.
		/// </summary>
		public void GetChannels(List<string> channels)
		{
			foreach (IZone zone in xZones)
			{
				string channel = zone.ChannelId;
				if (!string.IsNullOrEmpty(channel))
					channels.Add(channel);
			}
			foreach (IZone zone in yZones)
			{
				string channel = zone.ChannelId;
				if (!string.IsNullOrEmpty(channel))
					channels.Add(channel);
			}
		}

		/// <summary>
		/// Fills three parallel lists with one entry per dynamic (non-static) value: its channel
		/// id, whether the value is &gt;= 0, and the value. Band zones in the x list are skipped;
		/// each other delta zone can add up to two entries, centre first and then delta.
		/// </summary>
		public void GetSynchronizedSignals(TimeRange timeRange, List<string> idList, List<bool> validList, List<double> valueList)
		{
			foreach (IZone zone in xZones)
			{
				var fZone = zone as DeltaZone;
				var fSettings = fZone.SettingsClone() as DeltaZoneSettings;
				if (fSettings.BandNumber < 0)
				{
					if (!fSettings.DynSettings.IsStatic())
					{
						double value = fZone.GetCurrentValue(timeRange);
						bool isOk = value >= 0;
						idList.Add(fSettings.DynSettings.ChannelId);
						validList.Add(isOk);
						valueList.Add(value);
					}

					if (!fSettings.DynSettingsDelta.IsStatic())
					{
						var valueDelta = fZone.GetCurrentValueDeltaIfAvailable(timeRange);
						bool isOk = valueDelta >= 0;
						idList.Add(fSettings.DynSettingsDelta.ChannelId);
						validList.Add(isOk);
						valueList.Add(valueDelta);
					}
				}
			}

			foreach (IZone zone in yZones)
			{
				var iZone = zone as VerticalZone;
				var iSettings = iZone.SettingsClone() as VerticalZoneSettings;
				if (!iSettings.DynSettings.IsStatic())
				{
					double value = iZone.GetCurrentValue(timeRange);
					bool isOk = value >= 0;
					idList.Add(iSettings.DynSettings.ChannelId);
					validList.Add(isOk);
					valueList.Add(value);
				}
			}
		}

		/// <summary>
		/// New bands stay visible.
		/// </summary>
		public void UpdateBandZones(bool doNotClearData = false)
		{
			UpdateBandZones(doNotClearData, false);
		}

		/// <summary>
		/// Rebuilds the band zones from each spectrum curve's band metadata, drops zones whose
		/// curve or band is gone, then applies the whole x list at once. Band zones with no curve
		/// id go into no dictionary, so they are never removed here.
		/// </summary>
		public void UpdateBandZones(bool doNotClearData, bool bHideNewBands)
		{
			Dictionary<Guid, List<DeltaZone>> deltaZonesInspectra = new Dictionary<Guid, List<DeltaZone>>();
			Dictionary<Guid, List<DeltaZone>> deltaZonesFeature = new Dictionary<Guid, List<DeltaZone>>();

			List<DeltaZone> zonesToRemove = new List<DeltaZone>();
			List<DeltaZoneSettings> zonesToAdd = new List<DeltaZoneSettings>();
			List<DeltaZone> zonesUpToDate = new List<DeltaZone>();

			//Evaluate all zones and sort by curveID, separately for Inspectra Zones and for EventZones
			for (int i = 0; i < this.xZones.Count; i++)
			{
				// zonesUpToDate collects every zone to keep; any grouped zone not added to it by
				// the end is removed.
				DeltaZone zone = this.xZones[i] as DeltaZone;
				if (zone.BandNumber >= 0) //is Inspectra
				{
					if (zone.CurveChannelId != Guid.Empty) //Zone has a CurveId specified
					{
						if (deltaZonesInspectra.ContainsKey(zone.CurveChannelId))
						{
							//If zone is already in list, add to list
							deltaZonesInspectra[zone.CurveChannelId].Add(zone);
						}
						else
						{
							//Zone not yet in list, add new List
							deltaZonesInspectra.Add(zone.CurveChannelId, new List<DeltaZone>() { zone });
						}
					}
				}
				else
				{
					//Its an event zone
					//it may have a CurveId specified
					if (zone.CurveChannelId != Guid.Empty)
					{
						//Zone has a CurveID specified
						if (deltaZonesFeature.ContainsKey(zone.CurveChannelId))
						{
							//If zone is already in list, add to list
							deltaZonesFeature[zone.CurveChannelId].Add(zone);
						}
						else
						{
							//Zone not yet in list, add new List
							deltaZonesFeature.Add(zone.CurveChannelId, new List<DeltaZone>() { zone });
						}
					}
					else
					{
						//doesn't have a curveId specified, so should be applied to all curves not inspectra
						//add to list of Guid.Empty, which stores all zones that apply to all curves
						if (deltaZonesFeature.ContainsKey(Guid.Empty))
						{
							//If zone is already in list, add to list
							deltaZonesFeature[Guid.Empty].Add(zone);
						}
						else
						{
							//Zone not yet in list, add new List
							deltaZonesFeature.Add(Guid.Empty, new List<DeltaZone>() { zone });
						}

						//Add zone to list of zones that are up to date
						zonesUpToDate.Add(zone);
					}
				}
			}

			Dictionary<Guid, string> curveInspectraIds = new Dictionary<Guid, string>();
			var pool = DevExpress.XtraEditors.Popup.ColorListBoxViewInfo.WebColors;
			var curves = manager.AcManager.Curves;
			// Each present curve marks its event zones as kept; spectrum curves also have their
			// band zones reconciled.
			foreach (Curve curve in curves)
			{
				Guid curveId = curve.GetCurveId();

				//Its not a spectrum
				if (!curve.IsInspectraCurve)
				{
					//Add event zones of this curve to uptodate list
					if (deltaZonesFeature.ContainsKey(curveId))
					{
						foreach (DeltaZone zone in deltaZonesFeature[curveId])
						{
							zonesUpToDate.Add(zone);
						}
					}
				}
				else
				{
					if (deltaZonesFeature.ContainsKey(curveId))
					{
						foreach (DeltaZone zone in deltaZonesFeature[curveId])
						{
							zonesUpToDate.Add(zone);
						}
					}

					string inspectraId = curve.InspectraId;
					curveInspectraIds.Add(curve.GetCurveId(), inspectraId);
					// Without calculation metadata, all of this curve's band zones are kept
					// unchanged (else branch below).
					cytaRio.Shared.Inspectra.IBandMetadata calc = manager.View.GetCalculationInformation(inspectraId) as cytaRio.Shared.Inspectra.IBandMetadata;
					if (calc != null)
					{
						for (int d = 0; d < calc.BandMetadata.Count; d++)
						{
							cytaRio.Shared.Inspectra.BandMetadata md = calc.BandMetadata[d];
							//Check if a zone for this band number already exits
							DeltaZone existingZone = null;
							if (deltaZonesInspectra.ContainsKey(curveId))
							{
								// Band zones are matched to metadata by band number.
								existingZone = deltaZonesInspectra[curveId].Find(x => md.BandNumber == x.BandNumber);
								if (existingZone != null)
								{
									zonesUpToDate.Add(existingZone);
								}
							}

							//get best color
							Color[] usecolors = manager.GetResourceSettings().colorPoolBands;

							//create zone settings
							DeltaZoneSettings zonesettings = existingZone != null ? existingZone.SettingsClone() as DeltaZoneSettings : new DeltaZoneSettings();
							// A new band gets a pool color chosen by its band number and starts
							// enabled unless bHideNewBands is set; an existing zone keeps its
							// color and its enabled state from the cloned settings.
							if (existingZone == null && md.BandNumber >= 0)
							{
								zonesettings.Color = GetColorOfNewBand(md.BandNumber, usecolors);
								zonesettings.Enabled = !bHideNewBands;
							}
							else if (existingZone != null)
							{
								zonesettings.Color = existingZone.Color;
							}
							zonesettings.BandNumber = md.BandNumber;
							zonesettings.CurveChannelId = curveId;
							zonesettings.CenterDescription = md.Center;
							zonesettings.DeltaDescription = md.Delta;
							// Centre and width are bound dynamically to the curve's spectrum id
							// and band number, the centre through DynSettings and the delta
							// through DynSettingsDelta.
							InspectraDynValueSettings inspSettings = new InspectraDynValueSettings();
							inspSettings.BandNumber = md.BandNumber;
							inspSettings.Feature = InspectraDynValueFeature.Center;
							inspSettings.ChannelId = inspectraId;
							zonesettings.DynSettings = inspSettings;

							InspectraDynValueSettings inspSettings2 = new InspectraDynValueSettings();
							inspSettings2.BandNumber = md.BandNumber;
							inspSettings2.Feature = InspectraDynValueFeature.Delta;
							inspSettings2.ChannelId = inspectraId;
							zonesettings.DynSettingsDelta = inspSettings2;

							//add new zone
							if (existingZone == null)
							{
								// New bands wait in zonesToAdd; existing ones are updated at once.
								zonesToAdd.Add(zonesettings);
							}
							else
							{
								//apply changes
								existingZone.ApplySettings(zonesettings, manager.View.Provider);
							}
						}

						//Remove band zones of this curve that no longer have a matching band
						if (deltaZonesInspectra.ContainsKey(curveId))
						{
							foreach (DeltaZone zone in deltaZonesInspectra[curveId])
							{
								//if zone was not already found and marked as good, delete it
								if (!zonesUpToDate.Contains(zone))
								{
									zonesToRemove.Add(zone);
								}
							}
						}
					}
					else
					{
						if (deltaZonesInspectra.ContainsKey(curveId))
							zonesUpToDate.AddRange(deltaZonesInspectra[curveId]);
					}
				}
			}

			//Zones that still exist in dictionary, but curve was removed
			foreach (Guid curveid in deltaZonesFeature.Keys)
			{
				// Event zones of curves no longer present in AcManager.Curves were never marked,
				// so they are queued here.
				foreach (DeltaZone zone in deltaZonesFeature[curveid])
				{
					if (!zonesUpToDate.Contains(zone))
					{
						zonesToRemove.Add(zone);
					}
				}
			}

			foreach (Guid curveid in deltaZonesInspectra.Keys)
			{
				foreach (DeltaZone zone in deltaZonesInspectra[curveid])
				{
					// The Contains check keeps a zone already queued by the per-curve pass from
					// being queued twice.
					if (!zonesUpToDate.Contains(zone) && !zonesToRemove.Contains(zone))
					{
						zonesToRemove.Add(zone);
					}
				}
			}

			//Remove all zones in xZones, that needs to be removed
			List<DeltaZoneSettings> newXZoneSettings = new List<DeltaZoneSettings>();
			// Zones to remove are disposed and left out of the new settings, so the ApplySettings
			// below drops them from xZones.
			for (int i = 0; i < this.xZones.Count; i++)
			{
				DeltaZone zone = this.xZones[i] as DeltaZone;
				if (zonesToRemove.Contains(zone))
				{
					zone.Dispose(manager.View.Provider);//Dispose
				}
				else
				{
					newXZoneSettings.Add(zone.SettingsClone() as DeltaZoneSettings);
				}
			}

			//Add new zones
			foreach (DeltaZoneSettings newZone in zonesToAdd)
			{
				// New settings go after the kept zones; ApplySettings creates a zone for each
				// entry whose Id is -1.
				newXZoneSettings.Add(newZone);
			}

			//ApplySettings to all Zones
			ZoneManagerSettings settings = CreateSettings();
			settings.xSettings = newXZoneSettings;
			SettingsActions actions = new SettingsActions(false, false);
			ManagerUpdatedObject managerupdated = new ManagerUpdatedObject(false);
			ApplySettings(settings, manager.View.Provider, actions, managerupdated);

			// Only clearAllData is reset; a clearAllDataOffline request raised by ApplySettings
			// still reaches PerformActions.
			if (doNotClearData)
				actions.clearAllData = false;

			manager.PerformActions(actions);
			manager.View.ManagerUpdated(managerupdated);
		}

		/// <summary>
		/// Cycles through the pool by band number: with 8 colors, band 10 gets index 2; a negative
		/// band or an empty pool gives Color.Empty.
		/// </summary>
		public static Color GetColorOfNewBand(int bandNumber, Color[] colorPoolBands)
		{
			if (bandNumber < 0 || colorPoolBands.Length == 0) return Color.Empty;
			return colorPoolBands[bandNumber % colorPoolBands.Length];
		}

		/// <summary>
		/// The first x zone matching both curve and band wins; ok reports whether one was found.
		/// </summary>
		public Color GetColorOfBand(Guid curveId, int bandNumber, out bool ok)
		{
			ok = false;
			for (int i = 0; i < this.xZones.Count; i++)
			{
				DeltaZone zone = this.xZones[i] as DeltaZone;
				if (zone.CurveChannelId == curveId && zone.BandNumber == bandNumber)
				{
					ok = true;
					return zone.Color;
				}
			}

			return Color.Empty;
		}

		/// <summary>
		/// Disables, rather than deletes, every band zone of the curve, then rebuilds the band
		/// zones without clearing data.
		/// </summary>
		public void RemoveAllColorBands(Guid curveGuid)
		{
			for (int i = this.xZones.Count - 1; i >= 0; i--)
			{
				DeltaZone zone = this.xZones[i] as DeltaZone;
				if (zone != null && zone.CurveChannelId == curveGuid && zone.IsInspectraZone)
				{
					DeltaZoneSettings settings = zone.SettingsClone() as DeltaZoneSettings;
					if (settings != null)
					{
						settings.Disabled = true;
						zone.ApplySettings(settings, manager.View.Provider);
					}
				}
			}
			UpdateBandZones(true);
		}

		public void EnableColorZonesIfBandsEnabled(Guid curveGuid)
		{
			BandsAndEventsSettings settings = manager.AcManager.BandsAndEventsSettings;
			// When bands are shown and colored, every band zone of the curve is enabled; otherwise
			// enable ends up false, so zones with band metadata are disabled and those without it
			// are skipped.
			bool allow = settings.ShowBands && settings.ApplyBandColorToSpectrum;

			Curve curve = manager.AcManager.GetCurveWithCurveId(curveGuid);

			foreach (var z in this.xZones)
			{
				DeltaZone zone = z as DeltaZone;
				if (zone != null && zone.IsInspectraZone && zone.CurveChannelId == curveGuid)
				{
					bool enable = allow;
					if (!enable)
					{
						ViewBandMetadata md  = curve.GetBandMetadata(zone.BandNumber);
						if (md == null) continue;						
						enable = md.ShowBand && enable;
					}
					// Disabled equal to the wanted enabled state means the zone must flip; zones
					// already in the right state are left alone.
					if (zone.Disabled == enable)
					{
						DeltaZoneSettings zoneSettings = zone.SettingsClone() as DeltaZoneSettings;
						zoneSettings.Enabled = enable;
						zone.ApplySettings(zoneSettings, manager.View.Provider);
					}
				}
			}
			UpdateBandZones(true);
		}
		public void DisableColorZones(Guid curveGuid)
		{
			BandsAndEventsSettings settings = manager.AcManager.BandsAndEventsSettings;
			// With allow false, every band zone of the curve that has band metadata is disabled
			// and the rest are skipped.
			bool allow = false;
			Curve curve = manager.AcManager.GetCurveWithCurveId(curveGuid);

			foreach (var z in this.xZones)
			{
				DeltaZone zone = z as DeltaZone;
				if (zone != null && zone.IsInspectraZone && zone.CurveChannelId == curveGuid)
				{
					bool enable = allow;
					if (!enable)
					{
						ViewBandMetadata md = curve.GetBandMetadata(zone.BandNumber);
						if (md == null) continue;
						enable = md.ShowBand && enable;
					}
					if (zone.Disabled == enable)
					{
						DeltaZoneSettings zoneSettings = zone.SettingsClone() as DeltaZoneSettings;
						zoneSettings.Enabled = enable;
						zone.ApplySettings(zoneSettings, manager.View.Provider);
					}
				}
			}
			UpdateBandZones(true);
		}

		/// <summary>
		/// Toggles one band zone only when its state differs; unlike the methods above, it does not
		/// call UpdateBandZones.
		/// </summary>
		public void EnableColorZone(Guid curveGuid, int bandNumber, bool enabled)
		{
			foreach (var z in this.xZones)
			{
				DeltaZone zone = z as DeltaZone;
				if (zone != null && zone.IsInspectraZone)
				{
					// Matches by band number among the band zones of the given curve.
					if (zone.CurveChannelId == curveGuid && zone.BandNumber == bandNumber && zone.Disabled == enabled)
					{
						DeltaZoneSettings settings = zone.SettingsClone() as DeltaZoneSettings;
						settings.Enabled = enabled;
						zone.ApplySettings(settings, manager.View.Provider);
					}
				}
			}
		}
	}
}
