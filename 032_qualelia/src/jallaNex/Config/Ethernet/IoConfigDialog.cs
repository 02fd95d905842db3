/*
 * Builds the tree of configuration nodes that the dialog shows, and decides which node object
 * backs each configuration item. CreateNodeConfig picks a TreeNodeConfig subclass from an object's
 * runtime type and, for IocModule, from its descriptor's module type, passing the dialog itself to
 * every node it creates. UpdateSituation empties the tree control apc and rebuilds it from apr.
 * The order is: a General node with server children (only when apl is ConfigVariant.Pda), then one
 * node per entry of apr.Folders, then apr.ItemFolder last. InsertServersNode builds that General
 * branch and marks each child with an enabled state read from apr.
 */
using System;
using System.Net.Sockets;
using System.Windows.Forms;
using System.ComponentModel;

using qualelia;
using qualelia.IoConfiguration;
using qualelia.Utility;

using cytaRioServerInterfaces;
using qualeliaShared;
using qualeliaShared.Gui;

using importwizard;

using qualeliaOpcUaClientDriver;
using QualeliaOpcUaClientDriverAccess;

using Crownwood.DotNetMagic.Controls;
using Crownwood.DotNetMagic.Common;
using qualeliaSnmpLib;

using qualeliaCaptureInterface;
using Microsoft.Win32;
using draneTor.jallaNexInterop.jallaNex.Util;

namespace jallaNex.Config.Ethernet
{
	public partial class IoConfigDialog : System.Windows.Forms.Form, IActivator, IEthernetConfig, IImportObserver, cytaRio.Shared.Gui.Controls.IEditPreprocessors
	{
		/// <summary>
		/// Returns the node object for a configuration item, or null when the item matches none of
		/// the type checks. The checks run in order and the first match wins, so moving one changes
		/// the result for objects that match more than one type. Any IocModule always gets a
		/// non-null node, because the switch default ends in a GenericModuleNode.
		/// </summary>
		private TreeNodeConfig CreateNodeConfig(object a_oModule)
		{
			// check the type of the module
			if (a_oModule is IocModule)
			{
				// The node class depends only on the descriptor's ModuleType, plus the board
				// category for one value, not on the module object's own class. Several module
				// types map to the same node class; for example, module types 6, 7 and 128 all
				// produce a Type6ModuleNode.
				IocModule module = (IocModule)a_oModule;
				IocModuleDescriptor descriptor = module.Descriptor;
				switch (descriptor.ModuleType)
				{
					// Every label in this group falls through to one Type6ModuleNode; a module
					// type added here shares that node's behaviour.
					case (ModuleType)6:
					case (ModuleType)7:
					case (ModuleType)8:
					case (ModuleType)9:
					case (ModuleType)10:
					case (ModuleType)11:
					case (ModuleType)12:
					case (ModuleType)13:
					case (ModuleType)91:
					case (ModuleType)92:
					case (ModuleType)93:
					case (ModuleType)94:
					case (ModuleType)95:
					case (ModuleType)109:
					case (ModuleType)126:
					case (ModuleType)127:
					case (ModuleType)128:
						return new Type6ModuleNode(this, module);
					case (ModuleType)16:
						return new Type16ModuleNode(this, module);
					case (ModuleType)20:
						return new Type20ModuleNode(this, module);
					case (ModuleType)17:
					case (ModuleType)154:
						return new Type17ModuleNode(this, module);
					case (ModuleType)113:
					case (ModuleType)291:
						return new Type113ModuleNode(this, module);
					case (ModuleType)5:
						return new Type5ModuleNode(this, module);
					case (ModuleType)251:
						return new Type251ModuleNode(this, module);
					case (ModuleType)24:
					case (ModuleType)25:
					case (ModuleType)34:
					case (ModuleType)35:
					case (ModuleType)41:
					case (ModuleType)42:
					case (ModuleType)58:
					case (ModuleType)60:
					case (ModuleType)99:
					case (ModuleType)100:
					case (ModuleType)101:
					case (ModuleType)102:
					case (ModuleType)103:
					case (ModuleType)165:
					case (ModuleType)166:
					case (ModuleType)249:
					case (ModuleType)349:
					case (ModuleType)350:
						return new Type24ModuleNode(this, module);
					case (ModuleType)30:
					case (ModuleType)89:
						return new Type30ModuleNode(this, module);
					case (ModuleType)31:
					case (ModuleType)176:
						return new Type31ModuleNode(this, module);
					case (ModuleType)36:
						return new Type36ModuleNode(this, module);
					case (ModuleType)37:
					case (ModuleType)351:
						return new Type37ModuleNode(this, module);
					case (ModuleType)38:
					case (ModuleType)39:
					case (ModuleType)40:
					case (ModuleType)299:
					case (ModuleType)352:
						return new Type38ModuleNode(this, module);
					case (ModuleType)1:
					case (ModuleType)2:
					case (ModuleType)3:
					case (ModuleType)4:
					case (ModuleType)19:
					case (ModuleType)21:
					case (ModuleType)22:
					case (ModuleType)33:
					case (ModuleType)62:
					case (ModuleType)149:
					case (ModuleType)167:
					case (ModuleType)199:
						return new Type1ModuleNode(this, module);
					case (ModuleType)32:
					case (ModuleType)43:
					case (ModuleType)44:
					case (ModuleType)45:
						// These four types get a GenericModuleNode with null as the third
						// argument, unlike types such as 162 or 338, which pass a concrete control
						// type.
						return new GenericModuleNode(this, module, null);
					case (ModuleType)180:
						// Both ControlModuleNode cases use the same class; type 180 supplies
						// Type180Control, while type 81 passes null.
						return new ControlModuleNode(this, module, typeof(Type180Control));
					case (ModuleType)81:
						return new ControlModuleNode(this, module, null);
					case (ModuleType)47:
						return new Type47ModuleNode(this, module);
					case (ModuleType)50:
						return new Type50ModuleNode(this, module);
					case (ModuleType)48:
					case (ModuleType)51:
						return new Type48ModuleNode(this, module);
					case (ModuleType)46:
					case (ModuleType)49:
						return new Type46ModuleNode(this, module);
					case (ModuleType)52:
					case (ModuleType)247:
						return new Type52ModuleNode(this, module);
					case (ModuleType)53:
					case (ModuleType)54:
					case (ModuleType)55:
					case (ModuleType)107:
						return new Type53ModuleNode(this, module);
					case (ModuleType)56:
					case (ModuleType)57:
					case (ModuleType)203:
					case (ModuleType)219:
					case (ModuleType)227:
					case (ModuleType)255:
					case (ModuleType)259:
						return new Type56ModuleNode(this, module);
					case (ModuleType)276:
						return new Type276ModuleNode(this, module);
					case (ModuleType)65:
					case (ModuleType)66:
					case (ModuleType)67:
					case (ModuleType)68:
						return new Type65ModuleNode(this, module);
					case (ModuleType)69:
					case (ModuleType)70:
					case (ModuleType)131:
						return new Type69ModuleNode(this, module);
					case (ModuleType)71:
						return new Type71ModuleNode(this, module);
					case (ModuleType)72:
						return new Type72ModuleNode(this, module);
					case (ModuleType)73:
					case (ModuleType)74:
					case (ModuleType)75:
						return new Type73ModuleNode(this, module);
					case (ModuleType)76:
					case (ModuleType)78:
						return new Type76ModuleNode(this, module);
					case (ModuleType)77:
					case (ModuleType)172:
						return new Type77ModuleNode(this, module);
					case (ModuleType)79:
					case (ModuleType)80:
					case (ModuleType)124:
					case (ModuleType)125:
						return new Type79ModuleNode(this, module);
					case (ModuleType)82:
					case (ModuleType)173:
						return new Type82ModuleNode(this, module);
					case (ModuleType)84:
						return new Type84ModuleNode(this, module);
					case (ModuleType)88:
					case (ModuleType)110:
					case (ModuleType)134:
						return new Type88ModuleNode(this, module);
					case (ModuleType)85:
					case (ModuleType)195:
						return new Type85ModuleNode(this, module);
					case (ModuleType)86:
					case (ModuleType)153:
					case (ModuleType)196:
						return new Type86ModuleNode(this, module);
					case (ModuleType)286:
					case (ModuleType)287:
						return new Type286ModuleNode(this, module);
					case (ModuleType)87:
					case (ModuleType)261:
						return new Type87ModuleNode(this, module);
					case (ModuleType)186:
					case (ModuleType)187:
						return new Type186ModuleNode(this, module);
					case (ModuleType)90:
					case (ModuleType)111:
					case (ModuleType)121:
					case (ModuleType)122:
					case (ModuleType)123:
					case (ModuleType)379:
						return new Type90ModuleNode(this, module);
					case (ModuleType)256:
					case (ModuleType)324:
						return new Type256ModuleNode(this, module);
					case (ModuleType)96:
						return new Type96ModuleNode(this, module);
					case (ModuleType)98:
					case (ModuleType)280:
					case (ModuleType)380:
						return new Type98ModuleNode(this, module);
					case (ModuleType)105:
						return new Type105ModuleNode(this, module);
					case (ModuleType)108:
					case (ModuleType)164:
						return new Type108ModuleNode(this, module);
					case (ModuleType)112:
						return new Type112ModuleNode(this, module);
					case (ModuleType)117:
					case (ModuleType)197:
					case (ModuleType)198:
						return new Type117ModuleNode(this, module);
					case (ModuleType)118:
					case (ModuleType)200:
						return new Type118ModuleNode(this, module);
					case (ModuleType)262:
						return new Type262ModuleNode(this, module);
					case (ModuleType)119:
						return new Type119ModuleNode(this, module);
					case (ModuleType)130:
						return new Type130ModuleNode(this, module);
					case (ModuleType)129:
					case (ModuleType)150:
					case (ModuleType)221:
					case (ModuleType)222:
					case (ModuleType)223:
						return new Type129ModuleNode(this, module);
					case (ModuleType)274:
					case (ModuleType)301:
						return new Type274ModuleNode(this, module);
					case (ModuleType)275:
					case (ModuleType)302:
					case (ModuleType)374:
					case (ModuleType)376:
						return new Type275ModuleNode(this, module);
					case (ModuleType)231:
						return new Type231ModuleNode(this, module);
					case (ModuleType)132:
						return new Type132ModuleNode(this, module);
					case (ModuleType)133:
						return new Type133ModuleNode(this, module);
					case (ModuleType)135:
					case (ModuleType)151:
						return new Type135ModuleNode(this, module);
					case (ModuleType)139:
					case (ModuleType)140:
					case (ModuleType)141:
					case (ModuleType)142:
					case (ModuleType)145:
					case (ModuleType)155:
					case (ModuleType)284:
						return new Type139ModuleNode(this, module);
					case (ModuleType)246:
						return new Type246ModuleNode(this, module);
					case (ModuleType)232:
						return new Type232ModuleNode(this, module);
					case (ModuleType)234:
					case (ModuleType)235:
					case (ModuleType)281:
					case (ModuleType)283:
						return new Type234ModuleNode(this, module);
					// Type 236 has its own node class, even though the types around it use
					// Type234ModuleNode.
					case (ModuleType)236:
						return new Type236ModuleNode(this, module);
					case (ModuleType)250:
						// Type 250 reaches Type234ModuleNode through its own case label, apart
						// from the 234, 235, 281 and 283 group above. A change to how that group
						// is built must also be checked against this label and the one for type
						// 269.
						return new Type234ModuleNode(this, module);
					case (ModuleType)243:
					case (ModuleType)248:
						return new Type243ModuleNode(this, module);
					case (ModuleType)233:
						return new Type233ModuleNode(this, module);
					case (ModuleType)270:
						return new Type270ModuleNode(this, module);
					case (ModuleType)269:
						// Type 269 is the third separate route to Type234ModuleNode.
						return new Type234ModuleNode(this, module);
					case (ModuleType)258:
						return new Type258ModuleNode(this, module);
					case (ModuleType)136:
					case (ModuleType)137:
					case (ModuleType)138:
					case (ModuleType)143:
					case (ModuleType)159:
					case (ModuleType)168:
					case (ModuleType)169:
					case (ModuleType)192:
					case (ModuleType)193:
					case (ModuleType)210:
						return new Type136ModuleNode(this, module);
					case (ModuleType)177:
					case (ModuleType)178:
					case (ModuleType)179:
					case (ModuleType)211:
					case (ModuleType)212:
						return new Type177ModuleNode(this, module);
					// Type 241 is the only case that looks at the module's Category. A Primary
					// module gets the same node as the 136 group; any other category gets the same
					// node as the 177 group. For example, a type 241 module with
					// BoardCategory.Secondary yields a Type177ModuleNode.
					case (ModuleType)241:
						if (module.Category == BoardCategory.Primary)
						{
							return new Type136ModuleNode(this, module);
						}
						return new Type177ModuleNode(this, module);
					case (ModuleType)191:
						return new Type191ModuleNode(this, module);
					case (ModuleType)144:
						return new Type144ModuleNode(this, module);
					case (ModuleType)146:
					case (ModuleType)147:
					case (ModuleType)148:
					case (ModuleType)264:
					case (ModuleType)265:
						return new Type146ModuleNode(this, module);
					case (ModuleType)152:
						return new Type152ModuleNode(this, module);
					case (ModuleType)156:
						return new Type156ModuleNode(this, module);
					case (ModuleType)157:
					case (ModuleType)158:
					case (ModuleType)328:
						return new Type157ModuleNode(this, module);
					case (ModuleType)160:
						return new Type160ModuleNode(this, module);
					case (ModuleType)162:
						// From here on, many types share GenericModuleNode and differ only in the
						// control type passed as its third argument. For example, 353 and 354 both
						// use Type353Control, and 364 and 377 both use Type364Control.
						return new GenericModuleNode(this, module, typeof(Type162Control));
					case (ModuleType)360:
						return new GenericModuleNode(this, module, typeof(Type360Control));
					case (ModuleType)303:
						return new Type303ModuleNode(this, module);
					case (ModuleType)163:
					case (ModuleType)242:
						return new Type163ModuleNode(this, module);
					case (ModuleType)170:
					case (ModuleType)171:
					case (ModuleType)335:
					case (ModuleType)337:
						return new Type170ModuleNode(this, module);
					case (ModuleType)308:
					case (ModuleType)309:
					case (ModuleType)310:
					case (ModuleType)311:
						return new Type308ModuleNode(this, module);
					case (ModuleType)175:
						return new Type175ModuleNode(this, module);
					case (ModuleType)181:
						return new Type181ModuleNode(this, module);
					case (ModuleType)305:
						return new Type305ModuleNode(this, module);
					case (ModuleType)224:
						return new Type224ModuleNode(this, module);
					case (ModuleType)361:
						return new Type361ModuleNode(this, module);
					case (ModuleType)225:
						return new Type225ModuleNode(this, module);
					case (ModuleType)226:
						return new Type226ModuleNode(this, module);
					case (ModuleType)230:
						return new Type230ModuleNode(this, module);
					case (ModuleType)330:
						return new Type330ModuleNode(this, module);
					case (ModuleType)342:
						return new Type342ModuleNode(this, module);
					case (ModuleType)368:
						return new Type368ModuleNode(this, module);
					case (ModuleType)344:
						return new Type344ModuleNode(this, module);
					case (ModuleType)347:
						return new Type347ModuleNode(this, module);
					case (ModuleType)369:
						return new Type369ModuleNode(this, module);
					case (ModuleType)182:
					case (ModuleType)184:
						return new Type182ModuleNode(this, module);
					case (ModuleType)190:
						return new Type190ModuleNode(this, module);
					case (ModuleType)194:
						return new Type194ModuleNode(this, module);
					case (ModuleType)0:
						return new Type0ModuleNode(this, module);
					case (ModuleType)204:
					case (ModuleType)205:
					case (ModuleType)206:
					case (ModuleType)207:
						return new Type204ModuleNode(this, module);
					case (ModuleType)208:
					case (ModuleType)220:
						return new Type208ModuleNode(this, module);
					case (ModuleType)209:
					case (ModuleType)329:
						return new Type209ModuleNode(this, module);
					case (ModuleType)263:
						return new Type263ModuleNode(this, module);
					case (ModuleType)214:
					case (ModuleType)216:
						return new Type214ModuleNode(this, module);
					case (ModuleType)217:
					case (ModuleType)218:
						return new Type217ModuleNode(this, module);
					case (ModuleType)228:
						return new Type228ModuleNode(this, module);
					case (ModuleType)229:
						return new Type229ModuleNode(this, module);
					case (ModuleType)238:
						return new Type238ModuleNode(this, module);
					case (ModuleType)239:
					case (ModuleType)240:
						return new Type239ModuleNode(this, module);
					case (ModuleType)292:
						// Type 292 is the only case built with ParameterizedModuleNode, given
						// Type292Control and an empty argument array.
						return new ParameterizedModuleNode(this, module, typeof(Type292Control), Array.Empty<object>());
					case (ModuleType)244:
						return new Type244ModuleNode(this, module);
					case (ModuleType)245:
						return new Type245ModuleNode(this, module);
					case (ModuleType)252:
						return new Type252ModuleNode(this, module);
					case (ModuleType)254:
					case (ModuleType)257:
					case (ModuleType)288:
					case (ModuleType)289:
					case (ModuleType)370:
					case (ModuleType)371:
						return new Type254ModuleNode(this, module);
					case (ModuleType)253:
					case (ModuleType)268:
						return new Type253ModuleNode(this, module);
					case (ModuleType)266:
					case (ModuleType)267:
						return new Type266ModuleNode(this, module);
					case (ModuleType)271:
					case (ModuleType)272:
						return new ControlModuleNode(this, module, typeof(Type271Control));
					case (ModuleType)306:
					case (ModuleType)307:
						return new Type306ModuleNode(this, module);
					case (ModuleType)273:
						return new Type273ModuleNode(this, module);
					case (ModuleType)277:
						return new Type277ModuleNode(this, module);
					case (ModuleType)278:
						return new Type278ModuleNode(this, module);
					case (ModuleType)279:
						return new Type279ModuleNode(this, module);
					case (ModuleType)282:
						return new Type282ModuleNode(this, module);
					case (ModuleType)115:
					case (ModuleType)323:
						return new Type115ModuleNode(this, module);
					case (ModuleType)314:
					case (ModuleType)315:
					case (ModuleType)317:
					case (ModuleType)318:
					case (ModuleType)319:
					case (ModuleType)320:
					case (ModuleType)321:
					case (ModuleType)322:
					case (ModuleType)367:
						return new Type314ModuleNode(this, module);
					case (ModuleType)285:
					case (ModuleType)293:
					case (ModuleType)363:
						return new Type285ModuleNode(this, module);
					case (ModuleType)290:
						return new Type290ModuleNode(this, module);
					case (ModuleType)294:
						return new Type294ModuleNode(this, module);
					case (ModuleType)295:
						return new Type295ModuleNode(this, module);
					case (ModuleType)296:
						return new Type296ModuleNode(this, module);
					case (ModuleType)297:
					case (ModuleType)348:
					case (ModuleType)390:
						return new Type297ModuleNode(this, module);
					case (ModuleType)362:
						return new Type362ModuleNode(this, module);
					case (ModuleType)304:
						return new Type304ModuleNode(this, module);
					case (ModuleType)312:
					case (ModuleType)313:
						return new Type312ModuleNode(this, module);
					case (ModuleType)325:
						return new Type325ModuleNode(this, module);
					case (ModuleType)327:
						return new Type327ModuleNode(this, module);
					case (ModuleType)331:
						return new Type331ModuleNode(this, module);
					case (ModuleType)332:
						return new Type332ModuleNode(this, module);
					case (ModuleType)336:
						return new Type336ModuleNode(this, module);
					case (ModuleType)338:
						return new GenericModuleNode(this, module, typeof(Type338Control));
					case (ModuleType)340:
						return new GenericModuleNode(this, module, typeof(Type340Control));
					case (ModuleType)378:
						return new GenericModuleNode(this, module, typeof(Type378Control));
					case (ModuleType)339:
						return new Type339ModuleNode(this, module);
					case (ModuleType)343:
						return new Type343ModuleNode(this, module);
					case (ModuleType)358:
						return new GenericModuleNode(this, module, typeof(Type358Control));
					case (ModuleType)345:
						return new GenericModuleNode(this, module, typeof(Type345Control));
					case (ModuleType)346:
						return new GenericModuleNode(this, module, typeof(Type346Control));
					case (ModuleType)353:
					case (ModuleType)354:
						return new GenericModuleNode(this, module, typeof(Type353Control));
					case (ModuleType)355:
						return new Type355ModuleNode(this, module);
					case (ModuleType)356:
					case (ModuleType)357:
						return new Type356ModuleNode(this, module);
					case (ModuleType)359:
						return new GenericModuleNode(this, module, typeof(Type359Control));
					case (ModuleType)364:
					case (ModuleType)377:
						return new GenericModuleNode(this, module, typeof(Type364Control));
					case (ModuleType)365:
						return new GenericModuleNode(this, module, typeof(Type365Control));
					case (ModuleType)366:
						return new GenericModuleNode(this, module, typeof(Type366Control));
					case (ModuleType)372:
					case (ModuleType)375:
						return new GenericModuleNode(this, module, typeof(Type372Control));
					case (ModuleType)373:
						return new Type373ModuleNode(this, module);
					// A module type not listed above still gets a node. The descriptor's class is
					// tested for IocBpaDescriptor first and IocCalPciDescriptor second, so a
					// descriptor matching both would get a BpaModuleNode. Everything else falls
					// back to a GenericModuleNode with no control type.
					default:
						{
							if (descriptor is IocBpaDescriptor)
							{
								return new BpaModuleNode(this, module);
							}
							if (descriptor is IocCalPciDescriptor)
							{
								return new CalPciModuleNode(this, module);
							}

							return new GenericModuleNode(this, module, null);
						}
				}
			}

			// The non-module items follow. Each is tested with "is" and cast to the matched type,
			// so the cast cannot fail inside its branch.
			if (a_oModule is IocEipModule)
			{
				return new EipModuleNode(this, (IocEipModule)a_oModule);
			}

			if (a_oModule is IocTabFolder)
			{
				// The third argument is true only when the dialog runs in the Capture variant; in
				// every other variant the folder node gets false.
				return new TabFolderNode(this, (IocTabFolder)a_oModule, apl == ConfigVariant.Capture);
			}

			if (a_oModule is IocBoard)
			{
				// A board gets a BoardNode when its category is Primary, or when it is also an
				// IocSubBoard whatever its category. Any other board becomes a SecondaryBoardNode.
				// For example, a Secondary board that is not a sub-board yields a
				// SecondaryBoardNode.
				if (((IocBoard)a_oModule).Category == BoardCategory.Primary || a_oModule is IocSubBoard)
				{
					return new BoardNode(this, (IocBoard)a_oModule);
				}
				return new SecondaryBoardNode(this, (IocBoard)a_oModule);
			}

			if (a_oModule is IocRootConfig)
			{
				return new RootConfigNode(this, (IocRootConfig)a_oModule);
			}

			if (a_oModule is IocTabCtrl)
			{
				return new TabCtrlNode(this, (IocTabCtrl)a_oModule);
			}

			if (a_oModule is IocTabPage)
			{
				return new TabPageNode(this, (IocTabPage)a_oModule);
			}

			if( a_oModule is IocGroup )
			{
				// A group whose Settings report IsCpb becomes a CpbGroupNode, and its category is
				// not consulted. Other groups get a GroupNode whose category comes from the dialog
				// variant: Secondary under Capture, Primary otherwise.
				if (( a_oModule as IocGroup).Settings.IsCpb)
				{
					return new CpbGroupNode(this, (IocGroup)a_oModule);
				}
				return new GroupNode(this, (IocGroup)a_oModule, apl == ConfigVariant.Capture ? BoardCategory.Secondary : BoardCategory.Primary);
			}

			if (a_oModule is CXPactConfiguration)
			{
				return new XPactConfigNode(this, (CXPactConfiguration)a_oModule);
			}

			if (a_oModule is PowerLinkTask)
			{
				return new PowerLinkTaskNode(this, (PowerLinkTask)a_oModule);
			}

			if (a_oModule is IocDbRemoteServer)
			{
				return new DbRemoteServerNode(this, (IocDbRemoteServer)a_oModule);
			}

			// Reached for any object that matches none of the types above, including null. Callers
			// get no node and must handle a null result.
			return null;
		}

		/// <summary>
		/// Rebuilds the whole tree from the current apr data. Selection is dropped and all nodes
		/// are removed first, then every node is created new, so none of the old nodes or their
		/// expanded state carry over.
		/// </summary>
		private void UpdateSituation()
		{
			apc.ClearSelection();
			apc.Nodes.Clear();

			// The General branch exists only in the Pda variant. It is inserted before the
			// folders, so it ends up as the first top-level node.
			if (apl == ConfigVariant.Pda)
			{
				InsertServersNode();
			}

			// Folders appear in the order apr.Folders yields them. ItemFolder is handled
			// separately and always placed after all of them.
			foreach (IocTabFolder folder in apr.Folders)
			{
				InsertFolderNode(folder);
			}

			InsertFolderNode(apr.ItemFolder);
		}

		/// <summary>
		/// Creates the General branch and adds it to apc. The General node's own config object
		/// comes from CreateNodeConfig(apr), so its class depends on apr's runtime type. Each child
		/// gets a dedicated node object built on apr, except the remote-config child, which
		/// receives apr.RemoteConfig alone. Children are added in a fixed order, which is the order
		/// shown under General.
		/// </summary>
		private Node InsertServersNode()
		{
			Node lorderelServers = new Node(LanguageStrings.Get("General"), 26);
			lorderelServers.Tag = CreateNodeConfig(apr);

			Node opcServer = new Node(LanguageStrings.Get("OPCServer"), 32);
			opcServer.Tag = new OpcServerNode(this, apr);
			// AddEnabledSymbol receives the child node and a flag read from apr at build time. The
			// flag is a snapshot; it does not follow later changes until the tree is rebuilt.
			AddEnabledSymbol(opcServer, apr.OpcEnabled);
			lorderelServers.Nodes.Add(opcServer);

			Node opcUaServer = new Node(LanguageStrings.Get("OpcUaServer"), 245);
			opcUaServer.Tag = new OpcUaServerNode(this, apr);
			// Only the OPC UA, address book and certificate children are given a Key; the other
			// children have none.
			opcUaServer.Key = "OpcUaServer";
			AddEnabledSymbol(opcUaServer, apr.OpcUaServer.Enabled);
			lorderelServers.Nodes.Add(opcUaServer);

			Node snmpServer = new Node(LanguageStrings.Get("SNMPServer"), 283);
			snmpServer.Tag = new SnmpServerNode(this, apr);
			AddEnabledSymbol(snmpServer, apr.SnmpServer.Enabled);
			lorderelServers.Nodes.Add(snmpServer);

			Node iec61850Server = new Node(LanguageStrings.Get("IEC61850Server"), 217);
			iec61850Server.Tag = new Iec61850ServerNode(this, apr);
			AddEnabledSymbol(iec61850Server, apr.Iec61850Server.Enable);
			lorderelServers.Nodes.Add(iec61850Server);

			Node remoteConfig = new Node(LanguageStrings.Get("RemoteConfig"), 51);
			remoteConfig.Tag = new RemoteConfigNode(this, apr.RemoteConfig);
			AddEnabledSymbol(remoteConfig, apr.RemoteConfig.Enabled);
			lorderelServers.Nodes.Add(remoteConfig);

			Node multistation = new Node(LanguageStrings.Get("MS_Multistation"), 173);
			multistation.Tag = new MultiStationNode(this, apr);
			// Multistation counts as enabled for any Mode other than zero.
			AddEnabledSymbol(multistation, apr.MultiStation.Mode != 0);
			lorderelServers.Nodes.Add(multistation);

			Node addressbooks = new Node(LanguageStrings.Get("Addressbooks"), 221);
			addressbooks.Tag = new AddressbooksNode(this, apr);
			addressbooks.Key = "Addressbooks";
			// The address book child gets no enabled symbol, and neither do the know-how
			// protection and certificate children.
			lorderelServers.Nodes.Add(addressbooks);

			Node timeSync = new Node(LanguageStrings.Get("TimeSynchronization"), 74);
			timeSync.Tag = new TimeSyncNode(this, apr);
			// Time synchronisation counts as enabled when either TimeSync is nonzero or the remote
			// server is enabled. For example, TimeSync = 0 with RemoteServer.Enabled = true still
			// shows it as enabled.
			AddEnabledSymbol(timeSync, apr.TimeSync != 0 || apr.RemoteServer.Enabled);
			lorderelServers.Nodes.Add(timeSync);

			Node knowhowProtection = new Node(LanguageStrings.Get("KnowhowProtection"), 240);
			knowhowProtection.Tag = new KnowhowProtectionNode(this, apr);
			lorderelServers.Nodes.Add(knowhowProtection);

			Node emergenyStop = new Node(LanguageStrings.Get("StopPrevention"), 282);
			emergenyStop.Tag = new StopPreventionNode(this, apr);
			AddEnabledSymbol(emergenyStop, apr.StopTolerance.Enabled);
			lorderelServers.Nodes.Add(emergenyStop);

			Node certificates = new Node(LanguageStrings.Get("Certificates"), 250);
			certificates.Tag = new CertificatesNode(this, apr);
			certificates.Key = "Certificates";
			lorderelServers.Nodes.Add(certificates);

			// The branch is attached to the tree first and only then possibly expanded.
			apc.Nodes.Add(lorderelServers);

			// Only three settings cause the branch to open: a nonzero multistation mode, enabled
			// remote config, or a nonzero TimeSync. An enabled OPC, OPC UA, SNMP or IEC 61850
			// server alone leaves it collapsed. So does RemoteServer.Enabled alone, even though it
			// marks the time sync child as enabled.
			if (apr.MultiStation.Mode != 0 ||
				apr.RemoteConfig.Enabled ||
				apr.TimeSync != 0)
			{
				lorderelServers.Expand();
			}
			// UpdateSituation ignores this return value; it is only useful to other callers.
			return lorderelServers;
		}

		/// <summary>
		/// Folders go through the same insertModuleNode path as other items, with int.MaxValue as
		/// the second argument. UpdateSituation does not use the returned node.
		/// </summary>
		private Node InsertFolderNode(IocTabFolder folder)
		{
			return insertModuleNode(folder, int.MaxValue);
		}
	}
}
