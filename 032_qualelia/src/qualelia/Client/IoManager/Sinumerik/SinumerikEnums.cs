/*
 * Lists how a Sinumerik NCU can be reached and the numbered connection presets for named NCU
 * ports.
 */
using System.ComponentModel;
using qualelia.Utility;

namespace qualelia.Client.IoManager.Sinumerik
{
	/// <summary>
	/// Attaches the generic converter, so property grids and other TypeDescriptor users convert the
	/// values through it.
	/// </summary>
	[TypeConverter(typeof(GenericEnumTypeConverter<NcuInterfaceType>))]
	public enum NcuInterfaceType
	{
		TcpIp = 0,
		ProfibusDp = 1,
		MPI = 2,
		Ethernet = 3,
		PgPc = 4,
	}

	/// <summary>
	/// 0 is Custom, and the presets are numbered in blocks: 101 to 113 for the SL names, 201 to 206
	/// for the PL names and 301 to 302 for 810Di. New entries can take free numbers in their block
	/// without moving stored values.
	/// </summary>
	public enum SinumerikConnectionPreset
	{
		Custom = 0,
		NCU_840D_SL_X120_slot3 = 101,
		NCU_840D_SL_X120_slot4 = 102,
		NCU_840D_SL_X130_slot3 = 103,
		NCU_840D_SL_X130_slot4 = 104,
		NCU_840D_SL_X127_slot3_gw = 105,
		NCU_840D_SL_X127_slot4_gw = 106,
		NCU_840D_SL_X127_slot3 = 107,
		NCU_840D_SL_X127_slot4 = 108,
		NCU_840D_SL_X102 = 109,
		NCU_828D_SL_X130 = 110,
		NCU_828D_SL_X127 = 111,
		NCU_802D_SL_X5 = 112,
		NCU_802D_SL_X8 = 113,
		NCU_840D_PL_X101 = 201,
		NCU_840D_PL_X122_MPI2 = 202,
		NCU_840D_PL_X122_MPI3 = 203,
		NCU_840D_PL_X102 = 204,
		NCU_810D_PL_X122_MPI2 = 205,
		NCU_810D_PL_X122_MPI3 = 206,
		NCU_810Di_Ethernet = 301,
		NCU_810Di_MPI = 302,
	}
}
