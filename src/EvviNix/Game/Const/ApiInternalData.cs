/*
 * Holds a fixed table of API entries built in code as the static array defines, with nothing in
 * this file that reads or checks it. Each entry pairs a UID string with a group name and a repeat
 * flag. Entries sharing a UID block, such as N01 or G10, are written together under a common
 * group, and blank lines split the blocks for reading only. Code elsewhere that wants an entry's
 * group or flag gets it from this array.
 */
namespace EvviNix.Game.Const
{
	/// <summary>
	/// Because this is a struct, each element of defines sits inline in the array. Reading
	/// defines[i] into a local gives a copy, and changing that copy leaves the table as it was,
	/// while assigning to defines[i].isRepeatable changes the stored entry itself. A default value
	/// has a null UID, a null Group and isRepeatable false.
	/// </summary>
	public struct ApiInternalData
	{
		/// <summary>
		/// Every UID in the table has the same shape: a capital letter, a two- or three-digit block
		/// number, a dot, a three-digit number, then a suffix of capital letters, as in N01.001CA
		/// or G100.001SP. Each full string is distinct in the table, but a suffix alone is not.
		/// G03.201GMCL and G03.209GMCL share GMCL, G10.203DA and G10.206DA share DA, and
		/// G100.002DLE and G100.007DLE share DLE, so a match must use the whole UID.
		/// </summary>
		public string			UID;
		/// <summary>
		/// In this table each block number goes with exactly one group, for example every N01 entry
		/// is Account and every G10 entry is User. The reverse does not hold, since MasterData
		/// covers both the N03 and the G03 blocks. Group is a free string and not an enum, so a
		/// misspelt or differently cased name here would still compile and would form a separate
		/// group.
		/// </summary>
		public string			Group;
		/// <summary>
		/// An entry that does not set this flag keeps the field default of false. Some groups are
		/// uniform: every MasterData, SNS and DEV entry is true, and every Training, Sequence,
		/// CHEAT and ERR entry is false. Account, Payment, User, Mission, Gacha, Incentive and Shop
		/// mix both values, so each new entry there needs its flag chosen on purpose.
		/// </summary>
		public bool				isRepeatable;

		/// <summary>
		/// The array holds the entries in source order, and that order is not sorted by UID. The
		/// G03 block follows G16, the G08 block follows G13, and G17 comes after G100, so any code
		/// that needs UID order must sort the array or scan it in full. The single X00 ERR entry is
		/// last.
		/// </summary>
		public static ApiInternalData[] defines = new ApiInternalData[]{
			new ApiInternalData{UID="N01.001CA", Group="Account", isRepeatable=true },
			new ApiInternalData{UID="N01.002FCA", Group="Account" },
			new ApiInternalData{UID="N01.003LI", Group="Account", isRepeatable=true },
			new ApiInternalData{UID="N01.004LO", Group="Account", isRepeatable=true },
			new ApiInternalData{UID="N01.005RLI", Group="Account", isRepeatable=true },
			new ApiInternalData{UID="N01.006STO", Group="Account", isRepeatable=true },
			new ApiInternalData{UID="N01.007ETO", Group="Account" },
			new ApiInternalData{UID="N02.001PA", Group="Payment" },
			new ApiInternalData{UID="N02.002PG", Group="Payment" },
			new ApiInternalData{UID="N02.003GPPL", Group="Payment", isRepeatable=true },
			new ApiInternalData{UID="N02.004GPLL", Group="Payment", isRepeatable=true },
			new ApiInternalData{UID="N02.005GPP", Group="Payment", isRepeatable=true },
			new ApiInternalData{UID="N02.006PT", Group="Payment" },
			new ApiInternalData{UID="N03.001GLTL", Group="MasterData", isRepeatable=true },
			new ApiInternalData{UID="N04.001LN", Group="KPI", isRepeatable=true },
			new ApiInternalData{UID="N05.001GST", Group="System", isRepeatable=true },
			new ApiInternalData{UID="N06.001GAE", Group="Endpoint", isRepeatable=true },
			new ApiInternalData{UID="N06.002GRDI", Group="Endpoint", isRepeatable=true },
			new ApiInternalData{UID="N07.001CLN", Group="Client", isRepeatable=true },

			new ApiInternalData{UID="G10.001CUG", Group="User", isRepeatable=true },
			new ApiInternalData{UID="G10.002GUD", Group="User", isRepeatable=true },
			new ApiInternalData{UID="G10.003GUDD", Group="User", isRepeatable=true },
			new ApiInternalData{UID="G10.004GUDL", Group="User", isRepeatable=true },
			new ApiInternalData{UID="G10.005GDHL", Group="User", isRepeatable=true },
			new ApiInternalData{UID="G10.006GUI", Group="User", isRepeatable=true },
			new ApiInternalData{UID="G10.007GUMD", Group="User", isRepeatable=true },
			new ApiInternalData{UID="G10.008GURD", Group="User", isRepeatable=true },
			new ApiInternalData{UID="G10.009GMSP", Group="User", isRepeatable=true },
			new ApiInternalData{UID="G10.100UR", Group="User", isRepeatable=true },
			new ApiInternalData{UID="G10.101DR", Group="User", isRepeatable=true },
			new ApiInternalData{UID="G10.102CDC", Group="User", isRepeatable=true },
			new ApiInternalData{UID="G10.103SI", Group="User" },
			new ApiInternalData{UID="G10.104DEPC", Group="User" },
			new ApiInternalData{UID="G10.201DE", Group="User" },
			new ApiInternalData{UID="G10.202DR", Group="User" },
			new ApiInternalData{UID="G10.203DA", Group="User" },
			new ApiInternalData{UID="G10.204DI", Group="User" },
			new ApiInternalData{UID="G10.205DD", Group="User" },
			new ApiInternalData{UID="G10.206DA", Group="User" },
			new ApiInternalData{UID="G10.207GDRT", Group="User" },
			new ApiInternalData{UID="G10.208SS", Group="User" },
			new ApiInternalData{UID="G10.209GS", Group="User", isRepeatable=true },
			new ApiInternalData{UID="G10.210MNDCC", Group="User" },
			new ApiInternalData{UID="G10.211SDH", Group="User" },
			new ApiInternalData{UID="G10.212GDH", Group="User", isRepeatable=true },
			new ApiInternalData{UID="G10.213GRD", Group="User", isRepeatable=true },
			new ApiInternalData{UID="G10.301PC", Group="User" },
			new ApiInternalData{UID="G10.302PA", Group="User" },
			new ApiInternalData{UID="G10.401GPBD", Group="User", isRepeatable=true },
			new ApiInternalData{UID="G10.402GP", Group="User" },
			new ApiInternalData{UID="G10.501GUAD", Group="User", isRepeatable=true },
			new ApiInternalData{UID="G10.601GUSD", Group="User", isRepeatable=true },
			new ApiInternalData{UID="G10.701GRR", Group="User", isRepeatable=true },
			new ApiInternalData{UID="G10.801GRRW", Group="User", isRepeatable=true },
			new ApiInternalData{UID="G10.901GADS", Group="User", isRepeatable=true },
			new ApiInternalData{UID="G10.902SADS", Group="User", isRepeatable=true },

			new ApiInternalData{UID="G11.001ENM", Group="Mission", isRepeatable=true },
			new ApiInternalData{UID="G11.002SR", Group="Mission" },
			new ApiInternalData{UID="G11.003RR", Group="Mission" },
			new ApiInternalData{UID="G11.004EXM", Group="Mission" },
			new ApiInternalData{UID="G11.005GHL", Group="Mission", isRepeatable=true },
			new ApiInternalData{UID="G11.006RTN", Group="Mission", isRepeatable=true },
			new ApiInternalData{UID="G11.007GLL", Group="Mission", isRepeatable=true },
			new ApiInternalData{UID="G11.008GRL", Group="Mission", isRepeatable=true },

			new ApiInternalData{UID="G12.001GM", Group="Gacha" },
			new ApiInternalData{UID="G12.002GGL", Group="Gacha", isRepeatable=true },
			new ApiInternalData{UID="G12.003GGPL", Group="Gacha", isRepeatable=true },

			new ApiInternalData{UID="G14.001GFHD", Group="SNS", isRepeatable=true },
			new ApiInternalData{UID="G14.002GFL", Group="SNS", isRepeatable=true },
			new ApiInternalData{UID="G14.003UFF", Group="SNS", isRepeatable=true },
			new ApiInternalData{UID="G14.004GPUD", Group="SNS", isRepeatable=true },
			new ApiInternalData{UID="G14.005RQF", Group="SNS", isRepeatable=true },
			new ApiInternalData{UID="G14.006CRQF", Group="SNS", isRepeatable=true },
			new ApiInternalData{UID="G14.007RRQF", Group="SNS", isRepeatable=true },
			new ApiInternalData{UID="G14.008FR", Group="SNS", isRepeatable=true },
			new ApiInternalData{UID="G14.009GR", Group="SNS", isRepeatable=true },

			new ApiInternalData{UID="G15.001GTR", Group="Training" },
			new ApiInternalData{UID="G15.002BTU", Group="Training" },
			new ApiInternalData{UID="G15.003BTNL", Group="Training" },

			new ApiInternalData{UID="G16.001SUBN", Group="Sequence" },
			new ApiInternalData{UID="G16.002ES", Group="Sequence" },
			new ApiInternalData{UID="G16.003CT", Group="Sequence" },
			new ApiInternalData{UID="G16.004MUS", Group="Sequence" },
			new ApiInternalData{UID="G16.005PUS", Group="Sequence" },

			new ApiInternalData{UID="G03.001GDDL", Group="MasterData", isRepeatable=true },
			new ApiInternalData{UID="G03.002GPDL", Group="MasterData", isRepeatable=true },


			new ApiInternalData{UID="G03.004GSDL", Group="MasterData", isRepeatable=true },

			new ApiInternalData{UID="G03.201GMCL", Group="MasterData", isRepeatable=true },
			new ApiInternalData{UID="G03.202GMDL", Group="MasterData", isRepeatable=true },
			new ApiInternalData{UID="G03.203GRDL", Group="MasterData", isRepeatable=true },
			new ApiInternalData{UID="G03.204GMCS", Group="MasterData", isRepeatable=true },
			new ApiInternalData{UID="G03.205GMSL", Group="MasterData", isRepeatable=true },
			new ApiInternalData{UID="G03.206GRSL", Group="MasterData", isRepeatable=true },
			new ApiInternalData{UID="G03.207GMAL", Group="MasterData", isRepeatable=true },
			new ApiInternalData{UID="G03.208GMCC", Group="MasterData", isRepeatable=true },
			new ApiInternalData{UID="G03.209GMCL", Group="MasterData", isRepeatable=true },
			new ApiInternalData{UID="G03.210GRML", Group="MasterData", isRepeatable=true },

			new ApiInternalData{UID="G03.301GTL", Group="MasterData", isRepeatable=true },
			new ApiInternalData{UID="G03.302GTUL", Group="MasterData", isRepeatable=true },
			new ApiInternalData{UID="G03.303GFSUL", Group="MasterData", isRepeatable=true },
			new ApiInternalData{UID="G03.304GSFBTL", Group="MasterData", isRepeatable=true },
			new ApiInternalData{UID="G03.305GSFBDL", Group="MasterData", isRepeatable=true },
			new ApiInternalData{UID="G03.306GDUSL", Group="MasterData", isRepeatable=true },
			new ApiInternalData{UID="G03.307GVL", Group="MasterData", isRepeatable=true },
			new ApiInternalData{UID="G03.308GTL", Group="MasterData", isRepeatable=true },
			
			new ApiInternalData{UID="G03.401GESDL", Group="MasterData", isRepeatable=true },
			new ApiInternalData{UID="G03.402GCSDL", Group="MasterData", isRepeatable=true },
			new ApiInternalData{UID="G03.403GDSDL", Group="MasterData", isRepeatable=true },
			new ApiInternalData{UID="G03.501GED", Group="MasterData", isRepeatable=true },

			new ApiInternalData{UID="G13.001GLB", Group="Incentive", isRepeatable=true },
			new ApiInternalData{UID="G13.101GSCL", Group="Incentive", isRepeatable=true },
			new ApiInternalData{UID="G13.102SC", Group="Incentive" },
			new ApiInternalData{UID="G13.110GCSS", Group="Incentive", isRepeatable=true },
			new ApiInternalData{UID="G13.111ASC", Group="Incentive", isRepeatable=true },
			
			new ApiInternalData{UID="G08.001BEI", Group="Shop" },
			new ApiInternalData{UID="G08.005BDR", Group="Shop" },
			new ApiInternalData{UID="G08.010BGC", Group="Shop", isRepeatable=true },
			new ApiInternalData{UID="G08.011BMN", Group="Shop" },
			new ApiInternalData{UID="G08.012GMI", Group="Shop", isRepeatable=true },
			new ApiInternalData{UID="G08.013GEI", Group="Shop", isRepeatable=true },
			new ApiInternalData{UID="G08.014BEI", Group="Shop" },

			new ApiInternalData{UID="G99.001SAPI", Group="DEV", isRepeatable=true },

			new ApiInternalData{UID="G100.001SP", Group="CHEAT" },
			new ApiInternalData{UID="G100.002DLE", Group="CHEAT" },
			new ApiInternalData{UID="G100.003PLE", Group="CHEAT" },
			new ApiInternalData{UID="G100.004MUE", Group="CHEAT" },
			new ApiInternalData{UID="G100.005MCUE", Group="CHEAT" },
			new ApiInternalData{UID="G100.006DIE", Group="CHEAT" },
			new ApiInternalData{UID="G100.007DLE", Group="CHEAT" },
			new ApiInternalData{UID="G100.008ST", Group="CHEAT" },
			new ApiInternalData{UID="G100.009GSEL", Group="CHEAT" },
			new ApiInternalData{UID="G100.010QSE", Group="CHEAT" },
			new ApiInternalData{UID="G100.011GDE", Group="CHEAT" },

			new ApiInternalData{UID="G17.001GIL", Group="Invitation", isRepeatable=true },
			new ApiInternalData{UID="X00.000UA", Group="ERR" }
		};
	}
}
