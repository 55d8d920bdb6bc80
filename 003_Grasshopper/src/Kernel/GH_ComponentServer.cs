/*
 * Keeps the registries that Grasshopper builds from plug-in files: component proxies, graph types,
 * upgraders, type hints, setting categories and front-ends, the assembly infos that own them, and
 * per-category names, symbols and icons. ExternalFiles gathers candidate .gha, .ghuser and
 * .ghcluster paths from the configured folders and an environment variable, and can ask the user
 * to settle duplicates. LoadExternalFiles parses the core assembly first, then plug-in assemblies,
 * then user objects, then clusters. ParseGHA sorts each assembly's exported types into the
 * registries by reflection. Aliases are read from an XML settings file when the server is built
 * and boost matching components in FindObjects. After loading, a file watcher keeps user-object
 * proxies in step with the default user-object folder.
 */
using GH_IO.Serialization;
using Grasshopper.GUI;
using Grasshopper.GUI.Ribbon;
using Grasshopper.Kernel.Graphs;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Resources;
using Mono.Cecil;
using Rhino;
using Rhino.Runtime;
using Rhino.UI;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;

namespace Grasshopper.Kernel
{
	/// <summary>
	/// Represents a collection of ObjectTypes loaded through .gha files.
	/// </summary>
	public sealed class GH_ComponentServer
	{
		/// <summary>
		/// One entry per alias and target pair. A target may appear under several aliases, and the
		/// same alias text may appear more than once, because AddAlias does no duplicate check.
		/// </summary>
		private readonly List<GH_Alias> m_aliases;

		/// <summary>
		/// Counts compiled objects whose Guid was already registered during parsing. It goes up
		/// whether the newcomer was skipped or replaced the old proxy, and only Clear resets it.
		/// </summary>
		private int m_discarded;

		/// <summary>
		/// Exists only between CreateLoadingUI and DestroyLoadingUI.
		/// </summary>
		private GH_Banner m_banner;

		/// <summary>
		/// Null whenever no loading UI is up; LoadExternalFiles uses that null to choose
		/// command-line messages instead of progress steps.
		/// </summary>
		private GH_ParseAssemblyProgressDialog m_progress;

		/// <summary>
		/// Created after a full load and replaced on each later one; its events arrive in
		/// UserDirectoryFileEvent.
		/// </summary>
		private GH_FileWatcher m_userDirWatcher;

		/// <summary>
		/// Keys compare without case, so "Maths" and "maths" share one icon; the first registration
		/// for a name wins.
		/// </summary>
		private readonly SortedList<string, Bitmap> m_categoryIcons;

		/// <summary>
		/// Full category name to abbreviation, case-insensitive keys, first registration wins.
		/// </summary>
		private readonly SortedList<string, string> m_categoryShort;

		/// <summary>
		/// Full category name to a one-character symbol string, case-insensitive keys, first
		/// registration wins.
		/// </summary>
		private readonly SortedList<string, string> m_categorySymbol;

		/// <summary>
		/// Keyed by IGH_Graph.GraphTypeID; the first type seen for an id is kept.
		/// </summary>
		private SortedList<Guid, GH_GraphProxy> m_graphs;

		/// <summary>
		/// Keyed by proxy Guid. Because it is a SortedList, Values is in Guid order, and
		/// FindObjects, RemoveCachedObject and ClearStaleUserObjects address proxies by their index
		/// in that order.
		/// </summary>
		private SortedList<Guid, IGH_ObjectProxy> m_objects;

		/// <summary>
		/// Keyed by the Guid an upgrader converts from; for each Guid only the upgrader with the
		/// greatest Version is kept.
		/// </summary>
		private SortedList<Guid, IGH_UpgradeObject> m_upgraders;

		/// <summary>
		/// Filled in parse order, so the core assembly comes first after a normal load.
		/// </summary>
		private List<GH_AssemblyInfo> m_assemblies;

		/// <summary>
		/// Holds the hint types themselves; nothing is instantiated when they are registered.
		/// </summary>
		private List<Type> m_hints;

		private List<IGH_SettingCategory> m_settingCategories;

		private List<IGH_SettingFrontend> m_settingFrontends;

		/// <summary>
		/// LoadExternalFiles() replaces this with a new list, so a reference taken before that call
		/// still points at the old errors.
		/// </summary>
		private List<GH_LoadingException> m_errors;

		/// <summary>
		/// Obsolete. Use Grasshopper.Folders.DefaultAssemblyFolder instead.
		/// <para>Returns an absolute reference to the AppData/Grasshopper/Libraries folder.</para>
		/// </summary>
		[Obsolete("This property has been replaced by Grasshopper.Folders.DefaultAssemblyFolder")]
		public static string GHA_AppDataDirectory => Folders.DefaultAssemblyFolder;

		/// <summary>
		/// Obsolete. Use Grasshopper.Folders.AssemblyFolders instead.
		/// Returns a collection of all additional folders where Grasshopper scans for plug-ins.
		/// </summary>
		[Obsolete("This property has been replaced by Grasshopper.Folders.AssemblyFolders")]
		public static List<string> GHA_Directories
		{
			get
			{
				// Copies only the folder strings; the search option and type of each folder are
				// dropped.
				var list = new List<string>();
				foreach (GH_AssemblyFolderInfo item in Folders.AssemblyFolders)
				{
					list.Add(item.Folder);
				}
				return list;
			}
		}

		/// <summary>
		/// Obsolete. Use Grasshopper.Folders.GhUserAppDataFolder instead.
		/// <para>Returns an absolute reference to the Roaming/Grasshopper/UserObjects folder.</para>
		/// </summary>
		[Obsolete("This property has been replaced by Grasshopper.Folders.GhUserAppDataFolder")]
		public static string GHUser_AppDataDirectory => Folders.DefaultUserObjectFolder;

		/// <summary>
		/// Obsolete. Use GH_ComponentServer.ExternalFiles() instead.
		/// <para>Returns an absolute reference to all external files (*.gha, *.ghuser, *.ghcluster) in the User AppData directory, then the System AppData directory, and finally the places defined in the GHA_Directories list.</para>
		/// </summary>
		[Obsolete("This property has been replaced by the ExternalFiles() Shared method")]
		public static List<string> AllAddOns
		{
			get
			{
				// Runs the full scan with both collision tests, so reading this property can open
				// the same modal dialogs as a load.
				List<GH_ExternalFile> source = ExternalFiles(true, true);
				var list = new List<string>();
				foreach (GH_ExternalFile file in source)
				{
					list.Add(file.FilePath);
				}
				return list;
			}
		}

		/// <summary>
		/// Returns the live list, not a copy.
		/// </summary>
		internal List<IGH_SettingCategory> SettingCategories => m_settingCategories;

		internal List<IGH_SettingFrontend> SettingFrontends => m_settingFrontends;

		/// <summary>
		/// Gets a unique list of all aliases found.
		/// </summary>
		public List<string> Aliases
		{
			get
			{
				// Deduplicates with List.Contains, which is case-sensitive, so "Sum" and "sum"
				// both appear; the order is that of first appearance in m_aliases.
				checked
				{
					var list = new List<string>();
					int num = m_aliases.Count - 1;
					for (int i = 0; i <= num; i++)
					{
						if (!list.Contains(m_aliases[i].Alias))
						{
							list.Add(m_aliases[i].Alias);
						}
					}
					return list;
				}
			}
		}

		/// <summary>
		/// Gets a list of all errors the parser has registered. This list is only
		/// filled when the default loading mechanism (Instance.ComponentServer.LoadExternalFiles) 
		/// is used.
		/// </summary>
		public List<GH_LoadingException> LoadingExceptions => m_errors;

		/// <summary>
		/// Gets a list of all assemblies loaded in this server.
		/// </summary>
		public ReadOnlyCollection<GH_AssemblyInfo> Libraries => m_assemblies.AsReadOnly();

		/// <summary>
		/// Returns a list of AutoCompleteStringCollection containing all object names found.
		/// </summary>
		public AutoCompleteStringCollection ObjectProxyNames
		{
			get
			{
				var autoCompleteStringCollection = new AutoCompleteStringCollection();
				// Hidden proxies are left out but obsolete ones are kept, and two proxies with the
				// same name add the name twice.
				foreach (IGH_ObjectProxy value in m_objects.Values)
				{
					if (value.Exposure != GH_Exposure.hidden)
					{
						autoCompleteStringCollection.Add(value.Desc.Name);
					}
				}
				return autoCompleteStringCollection;
			}
		}

		/// <summary>
		/// Returns a read-only list of all available object proxies.
		/// </summary>
		public IList<IGH_ObjectProxy> ObjectProxies
		{
			get
			{
				// A fresh list on every call, in Guid order; changing it leaves the server
				// untouched.
				var list = new List<IGH_ObjectProxy>();
				list.AddRange(m_objects.Values);
				return list;
			}
		}

		/// <summary>
		/// Returns a read-only list of all available graph proxies.
		/// </summary>
		public IList<GH_GraphProxy> GraphProxies
		{
			get
			{
				var list = new List<GH_GraphProxy>();
				list.AddRange(m_graphs.Values);
				// Sorted by GH_GraphProxy's own comparison, unlike the other proxy lists, which
				// keep Guid order.
				list.Sort();
				return list;
			}
		}

		/// <summary>
		/// Returns a list of available type hints.
		/// </summary>
		public IList<Type> TypeHints => m_hints;

		/// <summary>
		/// Returns a list of available upgrade objects
		/// </summary>
		public IList<IGH_UpgradeObject> Upgraders
		{
			get
			{
				// A copy of the values in UpgradeFrom Guid order.
				var list = new List<IGH_UpgradeObject>();
				list.AddRange(m_upgraders.Values);
				return list;
			}
		}

		/// <summary>
		/// Gets the complete default Ribbon layout.
		/// </summary>
		public GH_Layout CompleteRibbonLayout
		{
			get
			{
				var gH_Layout = new GH_Layout();
				gH_Layout.FilePath = "Default";
				// The ten standard tabs are added before any item, in this fixed order.
				gH_Layout.AddTab("Params");
				gH_Layout.AddTab("Maths");
				gH_Layout.AddTab("Sets");
				gH_Layout.AddTab("Vector");
				gH_Layout.AddTab("Curve");
				gH_Layout.AddTab("Surface");
				gH_Layout.AddTab("Mesh");
				gH_Layout.AddTab("Intersect");
				gH_Layout.AddTab("Transform");
				gH_Layout.AddTab("Display");
				foreach (IGH_ObjectProxy objectProxy in ObjectProxies)
				{
					GH_Exposure gH_Exposure = objectProxy.Exposure;
					if (gH_Exposure != GH_Exposure.hidden)
					{
						// An exposure that is only dropdown has no section bits, so it is put in
						// the septenary section with the dropdown flag kept; CompareProxies treats
						// a missing section the same way.
						if (gH_Exposure == GH_Exposure.dropdown)
						{
							gH_Exposure = GH_Exposure.septenary | GH_Exposure.dropdown;
						}
						gH_Layout.AddItem(objectProxy.Desc.Category, objectProxy.Desc.SubCategory, objectProxy.Guid, gH_Exposure);
					}
				}
				// Sorts panels within every tab and items within every panel, then gives the
				// Params tab an explicit panel order that overrides its sort.
				foreach (GH_LayoutTab tab in gH_Layout.Tabs)
				{
					tab.Panels.Sort();
					foreach (GH_LayoutPanel panel in tab.Panels)
					{
						panel.Sort();
					}
				}
				GH_LayoutTab gH_LayoutTab = gH_Layout.FindTab("Params");
				if (gH_LayoutTab != null)
				{
					gH_LayoutTab.SortPanels(new string[] { "Geometry", "Primitive", "Input", "Util" });
				}
				return gH_Layout;
			}
		}

		/// <summary>
		/// Gets the number of objects that were discarded due to an id conflict during parsing.
		/// </summary>
		public int DiscardedProxies => m_discarded;

		/// <summary>
		/// Raised once for each assembly ParseGHA finishes, the core one included, after all its
		/// types are registered. It is not raised when the assembly has no exported types or a
		/// priority object aborts.
		/// </summary>
		public event GHAFileLoadedEventHandler GHAFileLoaded;

		/// <summary>
		/// Initializes a new instance of a Grasshopper component server.
		/// </summary>
		public GH_ComponentServer()
		{
			// m_aliases must exist before LoadAliases clears and fills it; the other collections
			// are not touched by that call, so they can be created afterwards.
			m_aliases = new List<GH_Alias>();
			LoadAliases();
			m_categoryIcons = new SortedList<string, Bitmap>(new IgnoreCaseComparer());
			m_categoryShort = new SortedList<string, string>(new IgnoreCaseComparer());
			m_categorySymbol = new SortedList<string, string>(new IgnoreCaseComparer());
			m_objects = new SortedList<Guid, IGH_ObjectProxy>();
			m_upgraders = new SortedList<Guid, IGH_UpgradeObject>();
			m_graphs = new SortedList<Guid, GH_GraphProxy>();
			m_assemblies = new List<GH_AssemblyInfo>();
			m_hints = new List<Type>();
			m_settingCategories = new List<IGH_SettingCategory>();
			m_settingFrontends = new List<IGH_SettingFrontend>();
			m_errors = new List<GH_LoadingException>();
		}

		/// <summary>
		/// Returns all files that will be loaded when Instances.ComponentServer.LoadExternalFiles() is invoked.
		/// </summary>
		/// <param name="testGrasshopperCollisions">
		/// When set to True Grasshopper will test all directories from which plug-ins are loaded 
		/// to see if another version of Grasshopper is present. Plug-ins that ship with Grasshopper
		/// don't have to perform this test since they presumably have already done it.
		/// </param>
		/// <param name="testExternalCollisions">
		/// When set to True Grasshopper tests if there are any identical files. Identical files are
		/// whose paths are different, but have major characteristics identical such as the file size.
		/// </param>
		public static List<GH_ExternalFile> ExternalFiles(bool testGrasshopperCollisions, bool testExternalCollisions)
		{
			// Paths collect in one list that drops later duplicates, ignoring case, so the first
			// folder in Folders.AssemblyFolders decides which copy is kept. The scan order is
			// assembly folders (loose .gha files, then .gha directories), the GRASSHOPPER_PLUGINS
			// variable, user-object folders, and cluster folders.
			var paths = new List<string>();
			var comparer = new IgnoreCaseComparer();
			List<GH_AssemblyFolderInfo> assemblyFolders = Folders.AssemblyFolders;
			foreach (GH_AssemblyFolderInfo current in assemblyFolders)
			{
				if (!Directory.Exists(current.Folder))
				{
					continue;
				}
				string[] files = Directory.GetFiles(current.Folder, "*.gha", current.SearchOption);
				if (files != null)
				{
					int num = files.Length;
					checked
					{
						for (int i = 0; i < num; i++)
						{
							string item = files[i];
							// For folders whose Type is not the zero value, an assembly whose name
							// is GhPython, ignoring case, is left out. GetAssemblyName throws for
							// a file that is not a .NET assembly, and that exception leaves
							// ExternalFiles.
							if (current.Type != 0)
							{
								AssemblyName assemblyName = AssemblyName.GetAssemblyName(item);
								if (assemblyName.Name.Equals("GhPython", StringComparison.OrdinalIgnoreCase))
								{
									continue;
								}
							}
							if (!paths.Contains(item, comparer))
							{
								paths.Add(item);
							}
						}
					}
				}
				// A directory named like a .gha is accepted when it holds a DLL with its base
				// name; for "Plugins\Foo.gha" the file checked is "Plugins\Foo.gha\Foo.dll".
				// Directories without that DLL are skipped.
				string[] directories = Directory.GetDirectories(current.Folder, "*.gha", current.SearchOption);
				if (directories != null)
				{
					int num2 = directories.Length;
					checked
					{
						for (int j = 0; j < num2; j++)
						{
							string text = Path.Combine(directories[j], Path.GetFileNameWithoutExtension(directories[j]) + ".dll");
							if (!File.Exists(text))
							{
								continue;
							}
							if (current.Type != 0)
							{
								AssemblyName assemblyName2 = AssemblyName.GetAssemblyName(text);
								if (assemblyName2.Name.Equals("GhPython", StringComparison.OrdinalIgnoreCase))
								{
									continue;
								}
							}
							if (!paths.Contains(text, comparer))
							{
								paths.Add(text);
							}
						}
					}
				}
				if (!testGrasshopperCollisions)
				{
					continue;
				}
				// Any Grasshopper.dll in a plug-in folder, at a path other than the calling
				// assembly's, opens a modal warning, one per copy found. The warning changes
				// nothing in the result list.
				string[] files2 = Directory.GetFiles(current.Folder, "Grasshopper.dll", current.SearchOption);
				if (files2 != null && files2.Length > 0)
				{
					string location = Assembly.GetCallingAssembly().Location;
					int num3 = files2.Length;
					checked
					{
						for (int k = 0; k < num3; k++)
						{
							string path2 = files2[k];
							if (!path2.Equals(location, StringComparison.OrdinalIgnoreCase))
							{
								var gH_KernelAssemblyCopyLocalWarning = new GH_KernelAssemblyCopyLocalWarning();
								GH_WindowsFormUtil.CenterFormOnScreen(gH_KernelAssemblyCopyLocalWarning, limitToScreen: true);
								gH_KernelAssemblyCopyLocalWarning.txtFilePath.Text = path2;
								gH_KernelAssemblyCopyLocalWarning.ShowDialog(Win32.MainRhinoWindow());
							}
						}
					}
				}
			}
			checked
			{
				// The variable holds file paths separated by semicolons, and empty pieces are
				// dropped, so "C:\a.gha;;C:\b.gha" yields two candidates. Only existing files are
				// added, and no extension filter applies here; GH_ExternalFile later decides each
				// file's type.
				string environmentVariable = Environment.GetEnvironmentVariable("GRASSHOPPER_PLUGINS");
				if (!string.IsNullOrEmpty(environmentVariable))
				{
					string[] array = environmentVariable.Split(new char[1]
					{
						';'
					}, StringSplitOptions.RemoveEmptyEntries);
					foreach (string path3 in array)
					{
						if (File.Exists(path3) && !paths.Contains(path3, comparer))
						{
							paths.Add(path3);
						}
					}
				}
				List<string> userObjectFolders = Folders.UserObjectFolders;
				foreach (string current2 in userObjectFolders)
				{
					if (!Directory.Exists(current2))
					{
						continue;
					}
					// User-object and cluster folders are always searched recursively, whatever
					// search option the assembly folders use.
					string[] files3 = Directory.GetFiles(current2, "*.ghuser", SearchOption.AllDirectories);
					if (files3 != null)
					{
						foreach (string path4 in files3)
						{
							if (!paths.Contains(path4, comparer))
							{
								paths.Add(path4);
							}
						}
					}
				}
				List<string> clusterFolders = Folders.ClusterFolders;
				foreach (string current3 in clusterFolders)
				{
					if (!Directory.Exists(current3))
					{
						continue;
					}
					string[] files4 = Directory.GetFiles(current3, "*.ghcluster", SearchOption.AllDirectories);
					if (files4 != null)
					{
						foreach (string path5 in files4)
						{
							if (!paths.Contains(path5, comparer))
							{
								paths.Add(path5);
							}
						}
					}
				}
				var externalFiles = new List<GH_ExternalFile>();
				// Wrapping keeps the list order, so the collision passes below see files in scan
				// order.
				foreach (string item2 in paths)
				{
					externalFiles.Add(new GH_ExternalFile(item2));
				}
				if (testExternalCollisions)
				{
					// First pass: every pair is tested with IsIdenticalTo. A LoadFileCode of 1
					// keeps the earlier file, 2 keeps the later one, and any other code drops
					// both; lastIndex follows each removal. With three files where files 0 and 2
					// are identical and the user picks 1, file 2 goes and lastIndex falls from 2
					// to 1.
					int lastIndex = externalFiles.Count - 1;
					int fileIndex = 0;
					while (fileIndex <= lastIndex - 1)
					{
						if (fileIndex >= lastIndex)
						{
							break;
						}
						int otherIndex = fileIndex + 1;
						while (otherIndex <= lastIndex)
						{
							if (otherIndex > lastIndex)
							{
								break;
							}
							if (externalFiles[fileIndex].IsIdenticalTo(externalFiles[otherIndex]))
							{
								var gH_ExternalFileConflictDialog = new GH_ExternalFileConflictDialog();
								gH_ExternalFileConflictDialog.InfoLabel.Text = "Grasshopper has found two identical files. Only one of these can be loaded. You can either choose to load one of these files this time and be confronted with this message again the next time Grasshopper starts, or you can choose to delete one of them now.";
								gH_ExternalFileConflictDialog.FilePathA = externalFiles[fileIndex].FilePath;
								gH_ExternalFileConflictDialog.FilePathB = externalFiles[otherIndex].FilePath;
								GH_EtoUtil.CenterFormOnScreen(gH_ExternalFileConflictDialog, limitToScreen: true);
								gH_ExternalFileConflictDialog.ShowModal(RhinoEtoApp.MainWindow);
								switch (gH_ExternalFileConflictDialog.LoadFileCode)
								{
								case 1:
									externalFiles.RemoveAt(otherIndex);
									lastIndex--;
									break;
								case 2:
									externalFiles.RemoveAt(fileIndex);
									lastIndex--;
									break;
								default:
									externalFiles.RemoveAt(otherIndex);
									externalFiles.RemoveAt(fileIndex);
									lastIndex -= 2;
									break;
								}
							}
							// After a removal otherIndex still advances, so the entry that slid into
							// otherIndex is not compared against fileIndex in this pass.
							otherIndex++;
						}
						fileIndex++;
					}
					// lastIndex is recomputed from Count because the first pass may have removed
					// entries.
					lastIndex = externalFiles.Count - 1;
					int assemblyIndex = 0;
					while (assemblyIndex <= lastIndex - 1)
					{
						if (assemblyIndex >= lastIndex)
						{
							break;
						}
						// Second pass: only assembly files are paired, and a pair conflicts when
						// their file names are equal.
						if (externalFiles[assemblyIndex].FileType == GH_ExternalFileType.Assembly)
						{
							int otherIndex = assemblyIndex + 1;
							while (otherIndex <= lastIndex)
							{
								if (otherIndex > lastIndex)
								{
									break;
								}
								if (externalFiles[otherIndex].FileType == GH_ExternalFileType.Assembly)
								{
									string fileName = externalFiles[assemblyIndex].FileName;
									string fileName2 = externalFiles[otherIndex].FileName;
									// The comparison is ordinal, so "Foo.gha" and "foo.gha" are
									// not reported here.
									if (fileName.Equals(fileName2, StringComparison.Ordinal))
									{
										var gH_ExternalFileConflictDialog2 = new GH_ExternalFileConflictDialog();
										gH_ExternalFileConflictDialog2.InfoLabel.Text = "Grasshopper has found two different files with the same name. It is technically possible that they represent two different files entirely but it is more likely they are two different versions of the same file.";
										gH_ExternalFileConflictDialog2.FilePathA = externalFiles[assemblyIndex].FilePath;
										gH_ExternalFileConflictDialog2.FilePathB = externalFiles[otherIndex].FilePath;
										GH_EtoUtil.CenterFormOnScreen(gH_ExternalFileConflictDialog2, limitToScreen: true);
										gH_ExternalFileConflictDialog2.ShowModal(RhinoEtoApp.MainWindow);
										switch (gH_ExternalFileConflictDialog2.LoadFileCode)
										{
										case 1:
											externalFiles.RemoveAt(otherIndex);
											lastIndex--;
											break;
										case 2:
											externalFiles.RemoveAt(assemblyIndex);
											lastIndex--;
											break;
										default:
											externalFiles.RemoveAt(otherIndex);
											externalFiles.RemoveAt(assemblyIndex);
											lastIndex -= 2;
											break;
										}
									}
								}
								otherIndex++;
							}
						}
						assemblyIndex++;
					}
				}
				return externalFiles;
			}
		}

		/// <summary>
		/// Loads all external files. 
		/// This is identical to: 
		/// Instances.ComponentServer.LoadExternalFiles(Instances.ComponentServer.ExternalFiles(true, true)).
		/// <returns>False if any exceptions were returned, True otherwise.</returns>
		/// </summary>
		public bool LoadExternalFiles()
		{
			try
			{
				// The error list is reset before anything loads, so the browser at the end shows
				// only this run's errors.
				m_errors = new List<GH_LoadingException>();
				List<GH_ExternalFile> source = ExternalFiles(true, true);
				// Each file's folder becomes a resolver search folder before any assembly loads.
				foreach (GH_ExternalFile item in source)
				{
					string directoryName = Path.GetDirectoryName(item.FilePath);
					AssemblyResolver.AddSearchFolder(directoryName);
				}
				bool result = LoadExternalFiles(source);
				// The watcher is created only when loading returns; if an exception escapes, the
				// catch reports it and no watcher is made.
				CreateUserDirectoryWatcher();
				return result;
			}
			catch (Exception ex)
			{
				Tracing.Assert(new Guid("{DB846826-BE56-4b94-B733-826CF1D896BF}"), "External file loading failed. Grasshopper may not run correctly after this.", ex);
				return false;
			}
		}

		private bool LoadExternalFiles(List<GH_ExternalFile> files)
		{
			bool value = Instances.Settings.GetValue("Assemblies:COFF", @default: true);
			if (Instances.AutoShowBanner)
			{
				// CreateLoadingUI sets m_progress, which switches the messages below from the
				// command line to progress steps.
				CreateLoadingUI();
			}
			try
			{
				if (m_progress == null)
				{
					RhinoApp.WriteLine("Grasshopper has started loading all component libraries");
					RhinoApp.WriteLine(" * Loading Grasshopper core assembly…");
				}
				else
				{
					checked
					{
						// One step for the core assembly plus one for each file.
						m_progress.SetMaxSteps(1 + files.Count);
						m_progress.SetStep("Loading core assembly…");
					}
				}
				// Lets pending messages run so the newly shown banner can draw before parsing ties
				// up the thread.
				RhinoApp.Wait();
				System.Windows.Forms.Application.DoEvents();
				// The core assembly is located through a type it contains and parsed directly,
				// without the load-demand or compatibility checks applied to plug-ins. Parsing it
				// first lets core proxies claim their Guids, so a plug-in reusing one goes through
				// the conflict prompt.
				Assembly assembly = Assembly.GetAssembly(typeof(Grasshopper.Utility));
				ParseGHA(assembly, assembly.Location, GH_LoadingMechanism.Direct);
				foreach (GH_ExternalFile file in files)
				{
					if (file.FileType != GH_ExternalFileType.Assembly)
					{
						continue;
					}
					if (m_progress == null)
					{
						RhinoApp.WriteLine(" * Loading {0} assembly…", file.FileName);
					}
					else
					{
						m_progress.SetStep(string.Format("Loading remote assembly {0}…", file.FileName));
					}
					LoadExternalFile(file);
				}
				// User objects load only after every assembly. LoadGHUSER refuses a Guid that is
				// already registered, so a compiled component keeps its Guid against a user
				// object.
				foreach (GH_ExternalFile file in files)
				{
					if (file.FileType != GH_ExternalFileType.UserObject)
					{
						continue;
					}
					if (m_progress == null)
					{
						RhinoApp.WriteLine(" * Loading {0} user object…", file.FileName);
					}
					else
					{
						m_progress.SetStep(string.Format("Loading User Object {0}…", file.FileName));
					}
					LoadExternalFile(file);
				}
				foreach (GH_ExternalFile file in files)
				{
					if (file.FileType != GH_ExternalFileType.Cluster)
					{
						continue;
					}
					if (m_progress == null)
					{
						RhinoApp.WriteLine(" * Loading {0} cluster…", file.FileName);
					}
					else
					{
						m_progress.SetStep(string.Format("Loading Cluster {0}…", file.FileName));
					}
					LoadExternalFile(file);
				}
				// This call and the one in finally both run; the second does nothing because
				// DestroyLoadingUI nulls both fields.
				if (Instances.AutoHideBanner)
				{
					DestroyLoadingUI();
				}
				if (DiscardedProxies > 0)
				{
					string text = string.Format("{0} objects could not be loaded because of ID conflicts\n", DiscardedProxies) + "If you load a file which contains data from one of these\ndiscarded types, the loading process might fail.";
					Dialogs.ShowMessage(text, "Grasshopper loading sequence", ShowMessageButton.OK, ShowMessageIcon.Exclamation);
				}
				return true;
			}
			finally
			{
				// The finally block runs even when an exception escapes, so recorded errors are
				// still shown whenever the banner option is on.
				if (Instances.AutoHideBanner)
				{
					DestroyLoadingUI();
				}
				if (Instances.AutoShowBanner && m_errors.Count > 0)
				{
					var gH_LoadingExceptionBrowser = new GH_LoadingExceptionBrowser();
					gH_LoadingExceptionBrowser.LoadErrors(m_errors);
					GH_WindowsFormUtil.CenterFormOnScreen(gH_LoadingExceptionBrowser, limitToScreen: true);
					gH_LoadingExceptionBrowser.ShowDialog(Win32.MainRhinoWindow());
				}
			}
		}

		internal bool LoadExternalFile(GH_ExternalFile file)
		{
			// Dispatches on the type GH_ExternalFile gave the file; any other type returns false.
			switch (file.FileType)
			{
			case GH_ExternalFileType.Assembly:
				return LoadGHA(file);
			case GH_ExternalFileType.UserObject:
				return LoadGHUSER(file);
			case GH_ExternalFileType.Cluster:
				return LoadGHCLUSTER(file);
			default:
				return false;
			}
		}

		/// <summary>
		/// Returns true once the load attempt finishes without an exception, even when
		/// IsAssemblyCompatible rejects the assembly and nothing is parsed. Failures are written to
		/// the command line only and never reach m_errors, so the exception browser does not list
		/// them.
		/// </summary>
		private bool LoadGHA(GH_ExternalFile file)
		{
			try
			{
				if (!File.Exists(file.FilePath))
				{
					return false;
				}
				if (CentralSettings.IsLoadProtected(file.FileName))
				{
					var gH_LoadProtectDialog = new GH_LoadProtectDialog();
					gH_LoadProtectDialog.SetAssemblyName(file.FileName);
					GH_WindowsFormUtil.CenterFormOnScreen(gH_LoadProtectDialog, limitToScreen: true);
					System.Windows.Forms.DialogResult dialogResult = gH_LoadProtectDialog.ShowDialog();
					// Only Cancel, Ignore and No skip the file; every other result, such as OK or
					// Yes, lets loading go on.
					if (dialogResult is System.Windows.Forms.DialogResult.Cancel or System.Windows.Forms.DialogResult.Ignore or System.Windows.Forms.DialogResult.No)
					{
						return false;
					}
				}
				bool loadFromMemory = false;
				// The mechanism comes from central settings for this file name, then from a
				// loading attribute inside the file, then from Default. With no setting and an
				// attribute asking for ForceCOFF, the file is loaded from memory.
				GH_LoadingDemand gH_LoadingDemand = CentralSettings.GetLoadMechanism(file.FileName);
				if (gH_LoadingDemand == GH_LoadingDemand.None)
				{
					gH_LoadingDemand = GetAssemblyLoadingDemand(file.FilePath);
				}
				if (gH_LoadingDemand == GH_LoadingDemand.None)
				{
					gH_LoadingDemand = GH_LoadingDemand.Default;
				}
				switch (gH_LoadingDemand)
				{
				case GH_LoadingDemand.Default:
					// Default follows the Assemblies:COFF setting, read here with false as its
					// default.
					loadFromMemory = Instances.Settings.GetValue("Assemblies:COFF", @default: false);
					break;
				case GH_LoadingDemand.ForceCOFF:
					loadFromMemory = true;
					break;
				case GH_LoadingDemand.ForceDirect:
					loadFromMemory = false;
					break;
				}
				// When RHINO_SOFT_DEBUG holds any non-empty value, loading is always direct.
				if (!string.IsNullOrEmpty(Environment.GetEnvironmentVariable("RHINO_SOFT_DEBUG")))
				{
					loadFromMemory = false;
				}
				Assembly assembly;
				if (loadFromMemory)
				{
					// Memory loading reads the whole file and loads it from bytes. An empty file
					// falls back to LoadFrom and is recorded as Direct.
					byte[] array = File.ReadAllBytes(file.FilePath);
					if (array != null && array.Length > 0)
					{
						assembly = Assembly.Load(array);
					}
					else
					{
						loadFromMemory = false;
						assembly = Assembly.LoadFrom(file.FilePath);
					}
				}
				else
				{
					assembly = Assembly.LoadFrom(file.FilePath);
				}
				if (assembly != null && IsAssemblyCompatible(assembly))
				{
					ParseGHA(assembly, file.FilePath, loadFromMemory ? GH_LoadingMechanism.COFF : GH_LoadingMechanism.Direct);
				}
				return true;
			}
			catch (BadImageFormatException)
			{
				RhinoApp.WriteLine("An error occured during GHA assembly loading:");
				RhinoApp.WriteLine("  Path: {0}", file.FilePath);
				RhinoApp.WriteLine("―――――――――――――――――――――――――――――――――――――――――――――――――――――――――――");
				RhinoApp.WriteLine("The GHA file is either damaged or has been made with");
				RhinoApp.WriteLine("a newer version of .NET than Grasshopper itself.");
				RhinoApp.WriteLine("You can try toggling the \"Memory Load\" option in the");
				RhinoApp.WriteLine("GrasshopperDeveloperSettings command window, it might help.");
				RhinoApp.WriteLine("―――――――――――――――――――――――――――――――――――――――――――――――――――――――――――");
				return false;
			}
			catch (ReflectionTypeLoadException ex)
			{
				RhinoApp.WriteLine("An error occured during GHA assembly loading:");
				RhinoApp.WriteLine("  Path: {0}", file.FilePath);
				RhinoApp.WriteLine("Loader Exceptions:");
				// Each loader exception is printed with its inner chain, then the outer exception.
				Exception[] loaderExceptions = ex.LoaderExceptions;
				foreach (Exception loaderException in loaderExceptions)
				{
					WriteException(loaderException);
					RhinoApp.WriteLine("----");
				}
				RhinoApp.WriteLine("Main Exception:");
				WriteException(ex);
				return false;
			}
			catch (Exception ex)
			{
				RhinoApp.WriteLine("An error occured during GHA assembly loading:");
				RhinoApp.WriteLine("  Path: {0}", file.FilePath);
				WriteException(ex);
				return false;
			}
		}

		/// <summary>
		/// Follows the InnerException chain to its end, printing type and message at each level.
		/// </summary>
		private void WriteException(Exception ex)
		{
			Exception ex2 = ex;
			while (true)
			{
				if (ex2 != null)
				{
					RhinoApp.WriteLine("  Exception {0}: ", ex2.GetType());
					RhinoApp.WriteLine("  Message: {0}", ex2.Message);
					RhinoApp.WriteLine();
					ex2 = ex2.InnerException;
					continue;
				}
				break;
			}
		}

		private bool LoadGHUSER(GH_ExternalFile file)
		{
			try
			{
				// The user object is read from disk first; any read failure lands in the catch
				// below.
				var gH_UserObject = new GH_UserObject();
				gH_UserObject.Path = file.FilePath;
				gH_UserObject.ReadFromFile();
				GH_UserObjectProxy gH_UserObjectProxy = new GH_UserObjectProxy(gH_UserObject);
				// An existing proxy with the same Guid is kept, and the file is reported as not
				// loaded.
				if (m_objects.ContainsKey(gH_UserObjectProxy.Guid))
				{
					return false;
				}
				return AddProxy(gH_UserObjectProxy);
			}
			catch (Exception ex2)
			{
				RhinoApp.WriteLine("An exception occured during GHUSER object loading:");
				RhinoApp.WriteLine("  Path: {0}", file.FilePath);
				Exception ex3 = ex2;
				while (true)
				{
					if (ex3 != null)
					{
						RhinoApp.WriteLine("  Exception {0}: ", ex3.GetType());
						RhinoApp.WriteLine("  Message: {0}", ex3.Message);
						RhinoApp.WriteLine();
						ex3 = ex3.InnerException;
						continue;
					}
					break;
				}
			}
			return false;
		}

		private bool LoadGHCLUSTER(GH_ExternalFile file)
		{
			return false;
		}

		/// <summary>
		/// Reads the file's metadata with Mono.Cecil, without loading it into the runtime, and
		/// never returns None. A missing file, unreadable metadata or any exception gives Default.
		/// </summary>
		private GH_LoadingDemand GetAssemblyLoadingDemand(string file)
		{
			try
			{
				if (!File.Exists(file))
				{
					return GH_LoadingDemand.Default;
				}
				AssemblyDefinition assemblyDefinition = AssemblyDefinition.ReadAssembly(file);
				if (assemblyDefinition == null)
				{
					return GH_LoadingDemand.Default;
				}
				Mono.Collections.Generic.Collection<CustomAttribute> customAttributes = assemblyDefinition.CustomAttributes;
				if (customAttributes == null)
				{
					return GH_LoadingDemand.Default;
				}
				foreach (CustomAttribute item in customAttributes)
				{
					TypeReference attributeType = item.AttributeType;
					// Matches any attribute whose full type name contains this text, not only one
					// exact type.
					if (!attributeType.FullName.Contains("GH_LoadingAttribute"))
					{
						continue;
					}
					Mono.Collections.Generic.Collection<CustomAttributeArgument> constructorArguments = item.ConstructorArguments;
					// The first matching attribute with no constructor arguments gives Default;
					// one with arguments but no matching argument lets the search move on to the
					// next attribute.
					if (constructorArguments == null)
					{
						return GH_LoadingDemand.Default;
					}
					if (constructorArguments.Count == 0)
					{
						return GH_LoadingDemand.Default;
					}
					foreach (CustomAttributeArgument item2 in constructorArguments)
					{
						// Only an argument whose type name contains GH_LoadingDemand and whose
						// value is a boxed int counts. ForceCOFF and ForceDirect map to
						// themselves, and every other number maps to Default.
						if (item2.Type.FullName.Contains("GH_LoadingDemand") && item2.Value is int)
						{
							return (int)item2.Value switch
							{
								(int)GH_LoadingDemand.ForceCOFF => GH_LoadingDemand.ForceCOFF,
								(int)GH_LoadingDemand.ForceDirect => GH_LoadingDemand.ForceDirect,
								_ => GH_LoadingDemand.Default,
							};
						}
					}
				}
				return GH_LoadingDemand.Default;
			}
			catch (Exception)
			{
				return GH_LoadingDemand.Default;
			}
		}

		/// <summary>
		/// Copies any external file to the appropriate library directory. For *.ghuser, *.ghcluster files this 
		/// is the AppData/Grasshopper/UserObjects folder, for *.gha this is the AppData/Grasshopper/Libraries folder.
		/// </summary>
		/// <param name="filepath"></param>
		/// <param name="moveOriginalToBin"></param>
		/// <returns></returns>
		public static string CopyFileToAppropriateFolder(string filepath, bool moveOriginalToBin)
		{
			// Extensions are compared without case. Any extension other than .ghuser, .gha or
			// .ghpy, .ghcluster included, returns null.
			string extension = Path.GetExtension(filepath);
			string fileNameWithoutExtension = Path.GetFileNameWithoutExtension(filepath);
			string directoryName = Path.GetDirectoryName(filepath);
			if (extension.Equals(".GHUSER", StringComparison.OrdinalIgnoreCase))
			{
				// This check is case-sensitive; the target comparison below catches the same path
				// in other casing.
				if (directoryName.Equals(Folders.DefaultUserObjectFolder))
				{
					return filepath;
				}
				// The folder string and the file name are joined directly, so the folder value
				// must end with a separator. The target is returned after the copy attempt, and
				// the original is recycled only when copying succeeded and moving was asked for.
				string targetPath = Folders.DefaultUserObjectFolder + fileNameWithoutExtension + extension;
				if (targetPath.Equals(filepath, StringComparison.OrdinalIgnoreCase))
				{
					return filepath;
				}
				if (CopySafe(filepath, targetPath) && moveOriginalToBin)
				{
					PlatformHelpers.RecycleFile(filepath);
				}
				return targetPath;
			}
			if (extension.Equals(".GHA", StringComparison.OrdinalIgnoreCase))
			{
				if (directoryName.Equals(Folders.DefaultAssemblyFolder))
				{
					return filepath;
				}
				// A .gha already in any configured assembly folder, matched without case, stays
				// where it is.
				List<GH_AssemblyFolderInfo> assemblyFolders = Folders.AssemblyFolders;
				foreach (GH_AssemblyFolderInfo item in assemblyFolders)
				{
					if (item.Folder.Equals(directoryName, StringComparison.OrdinalIgnoreCase))
					{
						return filepath;
					}
				}
				// A .gha sitting beside any .rhp or .dll file is left in place. For "C:\X\Foo.gha"
				// next to "C:\X\Bar.dll" the original path comes back and nothing is copied. The
				// extension test is case-sensitive.
				foreach (string item2 in Directory.EnumerateFiles(directoryName))
				{
					string extension2 = Path.GetExtension(item2);
					if (extension2.Equals(".rhp"))
					{
						return filepath;
					}
					if (extension2.Equals(".dll"))
					{
						return filepath;
					}
				}
				string targetPath = Folders.DefaultAssemblyFolder + fileNameWithoutExtension + extension;
				if (targetPath.Equals(filepath, StringComparison.OrdinalIgnoreCase))
				{
					return filepath;
				}
				if (CopySafe(filepath, targetPath) && moveOriginalToBin)
				{
					PlatformHelpers.RecycleFile(filepath);
				}
				return targetPath;
			}
			if (extension.Equals(".GHPY", StringComparison.OrdinalIgnoreCase))
			{
				if (directoryName.Equals(Folders.DefaultAssemblyFolder))
				{
					return filepath;
				}
				// .ghpy files go to the same default assembly folder as .gha files.
				string targetPath = Folders.DefaultAssemblyFolder + fileNameWithoutExtension + extension;
				if (targetPath.Equals(filepath, StringComparison.OrdinalIgnoreCase))
				{
					return filepath;
				}
				if (CopySafe(filepath, targetPath) && moveOriginalToBin)
				{
					PlatformHelpers.RecycleFile(filepath);
				}
				return targetPath;
			}
			return null;
		}

		private static bool CopySafe(string from, string to)
		{
			try
			{
				// Reads the whole source into memory and overwrites any existing target. Any
				// exception gives false.
				byte[] array = File.ReadAllBytes(from);
				if (array == null)
				{
					return false;
				}
				File.WriteAllBytes(to, array);
				return true;
			}
			catch (Exception)
			{
				return false;
			}
		}

		/// <summary>
		/// Compares the referenced Grasshopper version with the version of the assembly that calls
		/// this method, which is the assembly holding this class. An assembly with no references,
		/// or none named Grasshopper, is rejected.
		/// </summary>
		private bool IsAssemblyCompatible(Assembly A)
		{
			AssemblyName[] referencedAssemblies = A.GetReferencedAssemblies();
			if (referencedAssemblies == null)
			{
				return false;
			}
			if (referencedAssemblies.Length == 0)
			{
				return false;
			}
			var assemblyName = new AssemblyName(Assembly.GetCallingAssembly().FullName);
			Version localVersion = assemblyName.Version;
			for (int i = 0; i <= referencedAssemblies.Length - 1; i++)
			{
				if (!referencedAssemblies[i].Name.Equals("Grasshopper", StringComparison.OrdinalIgnoreCase))
				{
					continue;
				}
				Version referencedVersion = referencedAssemblies[i].Version;
				if (referencedVersion == localVersion)
				{
					return true;
				}
				// An older reference is accepted and only reported on the command line.
				if (referencedVersion < localVersion)
				{
					RhinoApp.WriteLine("The {0} component library was build against an older version of the Grasshopper SDK:", new AssemblyName(A.FullName).Name);
					RhinoApp.WriteLine($"  The current SDK: {localVersion}");
					RhinoApp.WriteLine($"  The referenced SDK: {referencedVersion}");
					return true;
				}
				string relation = string.Empty;
				string versionPart = string.Empty;
				// A local major version of 6 accepts a referenced major version of 1 even though
				// that reference is newer.
				if (localVersion.Major == 6 && referencedVersion.Major == 1)
				{
					return true;
				}
				if (referencedVersion.Major != localVersion.Major)
				{
					relation = "different";
					versionPart = "major version";
				}
				else if (referencedVersion.Minor > localVersion.Minor)
				{
					relation = "newer";
					versionPart = "minor version";
				}
				else if (referencedVersion.Minor < localVersion.Minor)
				{
					return true;
				}
				else if (referencedVersion.Build > localVersion.Build)
				{
					relation = "newer";
					versionPart = "build";
				}
				else if (referencedVersion.Build < localVersion.Build)
				{
					return true;
				}
				else if (referencedVersion.Revision > localVersion.Revision)
				{
					relation = "newer";
					versionPart = "revision";
				}
				else
				{
					return true;
				}
				// The rejection goes through Tracing.Assert with both versions in the message.
				var assemblyName2 = new AssemblyName(A.FullName);
				string message = string.Format("The {0} Component Library was build against a {1} {2} of the Grasshopper SDK: {3} Local SDK = {4} {3} Referenced SDK = {5}", assemblyName2.Name, relation, versionPart, Environment.NewLine, localVersion.ToString(), referencedVersion.ToString());
				Tracing.Assert(Guid.Empty, message);
				return false;
			}
			return false;
		}

		[Obsolete("This method has been replaced by ParseGHA(Assembly, String, GH_GHALoadingBehaviour)")]
		private bool ParseGHA(Assembly assembly, string path = null)
		{
			// Wraps the main overload with an Unknown mechanism and reports only whether an
			// assembly info came back.
			return ParseGHA(assembly, path, GH_LoadingMechanism.Unknown) != null;
		}

		/// <summary>
		/// Returns null without registering anything when the assembly is null, exports no types,
		/// or a priority object asks to abort. Exceptions from GetExportedTypes, or from loaders
		/// that do not catch, leave this method and are caught by LoadGHA.
		/// </summary>
		private GH_AssemblyInfo ParseGHA(Assembly assembly, string path, GH_LoadingMechanism mechanism)
		{
			checked
			{
				if (assembly == null)
				{
					return null;
				}
				GH_GuidConflictSolution solution = GH_GuidConflictSolution.Unset;
				Type[] exportedTypes = assembly.GetExportedTypes();
				if (exportedTypes == null)
				{
					return null;
				}
				if (exportedTypes.Length == 0)
				{
					return null;
				}
				var list = new List<Type>(exportedTypes.Length);
				int num = exportedTypes.Length;
				for (int i = 0; i < num; i++)
				{
					Type type = exportedTypes[i];
					// Only public classes and value types stay candidates; interfaces and other
					// kinds are dropped.
					if (type.IsPublic && (type.IsClass || type.IsValueType))
					{
						list.Add(type);
					}
				}
				list.TrimExcess();
				// Walking from the end lets RemoveAt drop an entry without shifting any entry not
				// yet visited; the later loops rely on the same rule.
				for (int i = list.Count - 1; i >= 0; i += -1)
				{
					Type type = list[i];
					if (IsPriorityObject(type))
					{
						// Priority objects run before anything else in the assembly. An Abort
						// stops parsing before the assembly info is registered, so none of its
						// types are added and GHAFileLoaded is not raised.
						if (LoadPriorityObject(type) == GH_LoadingInstruction.Abort)
						{
							return null;
						}
						list.RemoveAt(i);
					}
				}
				GH_AssemblyInfo gH_AssemblyInfo = null;
				// Uses the first assembly-info type that loads, counting from the end. A type that
				// fails is still removed and the search goes on; when none succeeds a stub built
				// from the assembly stands in.
				for (int i = list.Count - 1; i >= 0; i += -1)
				{
					Type type = list[i];
					if (!IsAssemblyInfoObject(type))
					{
						continue;
					}
					list.RemoveAt(i);
					gH_AssemblyInfo = LoadAssemblyInfoObject(type);
					if (gH_AssemblyInfo != null)
					{
						break;
					}
				}
				if (gH_AssemblyInfo == null)
				{
					gH_AssemblyInfo = new GH_AssemblyInfoStub(assembly);
				}
				// Location and mechanism are set by the server here, overriding the info object's
				// own values.
				gH_AssemblyInfo.m_assembly = assembly;
				gH_AssemblyInfo.m_location = path;
				gH_AssemblyInfo.m_mechanism = mechanism;
				m_assemblies.Add(gH_AssemblyInfo);
				// Each remaining type goes to the first matching kind, in this order: document
				// object, graph, upgrader, hint, setting category, setting front-end. All document
				// objects of one assembly share one conflict solution, starting Unset, so Replace
				// All or Skip All lasts only to the end of this assembly.
				for (int i = list.Count - 1; i >= 0; i += -1)
				{
					Type type = list[i];
					if (IsPotentialDocObject(type))
					{
						LoadDocObject(type, gH_AssemblyInfo, ref solution);
						list.RemoveAt(i);
					}
					else if (IsPotentialGraphObject(type))
					{
						LoadGraphObject(type);
						list.RemoveAt(i);
					}
					else if (IsUpgradeObject(type))
					{
						LoadUpgradeObject(type);
						list.RemoveAt(i);
					}
					else if (IsPotentialHintObject(type))
					{
						LoadHintObject(type);
						list.RemoveAt(i);
					}
					else if (IsPotentialSettingCategory(type))
					{
						LoadSettingCategory(type);
						list.RemoveAt(i);
					}
					else if (IsPotentialSettingFrontEnd(type))
					{
						LoadSettingFrontend(type);
						list.RemoveAt(i);
					}
				}
				if (this.GHAFileLoaded != null)
				{
					this.GHAFileLoaded(this, new GH_GHALoadingEventArgs(gH_AssemblyInfo));
				}
				return gH_AssemblyInfo;
			}
		}

		/// <summary>
		/// Every Is* filter below requires a concrete class that is not an open generic definition,
		/// has a public parameterless constructor for Activator.CreateInstance, and is assignable
		/// to the kind being tested; they differ only in that kind.
		/// </summary>
		private static bool IsPriorityObject(Type T)
		{
			if (!T.IsClass)
			{
				return false;
			}
			if (T.IsAbstract)
			{
				return false;
			}
			if (T.IsGenericTypeDefinition)
			{
				return false;
			}
			if (!HasEmptyConstructor(T))
			{
				return false;
			}
			if (!typeof(GH_AssemblyPriority).IsAssignableFrom(T))
			{
				return false;
			}
			return true;
		}

		private static bool IsAssemblyInfoObject(Type T)
		{
			if (!T.IsClass)
			{
				return false;
			}
			if (T.IsAbstract)
			{
				return false;
			}
			if (T.IsGenericTypeDefinition)
			{
				return false;
			}
			if (!HasEmptyConstructor(T))
			{
				return false;
			}
			if (!typeof(GH_AssemblyInfo).IsAssignableFrom(T))
			{
				return false;
			}
			return true;
		}

		private static bool IsUpgradeObject(Type T)
		{
			if (!T.IsClass)
			{
				return false;
			}
			if (T.IsAbstract)
			{
				return false;
			}
			if (T.IsGenericTypeDefinition)
			{
				return false;
			}
			if (!HasEmptyConstructor(T))
			{
				return false;
			}
			if (!typeof(IGH_UpgradeObject).IsAssignableFrom(T))
			{
				return false;
			}
			return true;
		}

		private static bool IsPotentialDocObject(Type T)
		{
			if (!T.IsClass)
			{
				return false;
			}
			if (T.IsAbstract)
			{
				return false;
			}
			if (T.IsGenericTypeDefinition)
			{
				return false;
			}
			if (!HasEmptyConstructor(T))
			{
				return false;
			}
			if (!typeof(IGH_DocumentObject).IsAssignableFrom(T))
			{
				return false;
			}
			return true;
		}

		private static bool IsPotentialGraphObject(Type T)
		{
			if (!T.IsClass)
			{
				return false;
			}
			if (T.IsAbstract)
			{
				return false;
			}
			if (T.IsGenericTypeDefinition)
			{
				return false;
			}
			if (!HasEmptyConstructor(T))
			{
				return false;
			}
			if (!typeof(IGH_Graph).IsAssignableFrom(T))
			{
				return false;
			}
			return true;
		}

		private static bool IsPotentialHintObject(Type T)
		{
			if (!T.IsClass)
			{
				return false;
			}
			if (T.IsAbstract)
			{
				return false;
			}
			if (T.IsGenericTypeDefinition)
			{
				return false;
			}
			if (!HasEmptyConstructor(T))
			{
				return false;
			}
			if (!typeof(IGH_TypeHint).IsAssignableFrom(T))
			{
				return false;
			}
			return true;
		}

		private static bool IsPotentialSettingCategory(Type T)
		{
			if (!T.IsClass)
			{
				return false;
			}
			if (T.IsAbstract)
			{
				return false;
			}
			if (T.IsGenericTypeDefinition)
			{
				return false;
			}
			if (!typeof(IGH_SettingCategory).IsAssignableFrom(T))
			{
				return false;
			}
			if (!HasEmptyConstructor(T))
			{
				return false;
			}
			return true;
		}

		private static bool IsPotentialSettingFrontEnd(Type T)
		{
			if (!T.IsClass)
			{
				return false;
			}
			if (T.IsAbstract)
			{
				return false;
			}
			if (T.IsGenericTypeDefinition)
			{
				return false;
			}
			if (!typeof(IGH_SettingFrontend).IsAssignableFrom(T))
			{
				return false;
			}
			if (!HasEmptyConstructor(T))
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Requires a public parameterless instance constructor; without one the type is never
		/// instantiated.
		/// </summary>
		private static bool HasEmptyConstructor(Type T)
		{
			ConstructorInfo constructor = T.GetConstructor(Type.EmptyTypes);
			if (constructor == null)
			{
				return false;
			}
			if (!constructor.IsPublic)
			{
				return false;
			}
			return true;
		}

		private GH_LoadingInstruction LoadPriorityObject(Type T)
		{
			GH_AssemblyPriority gH_AssemblyPriority = null;
			try
			{
				// A priority object that throws is recorded in m_errors and treated as Proceed, so
				// the rest of the assembly still loads.
				gH_AssemblyPriority = (GH_AssemblyPriority)Activator.CreateInstance(T);
				return gH_AssemblyPriority.PriorityLoad();
			}
			catch (Exception ex)
			{
				m_errors.Add(new GH_LoadingException($"Priority: {T.Name}", ex));
				return GH_LoadingInstruction.Proceed;
			}
		}

		private GH_AssemblyInfo LoadAssemblyInfoObject(Type T)
		{
			GH_AssemblyInfo gH_AssemblyInfo = null;
			try
			{
				// Construction failures or a non-GH_AssemblyInfo result give null, and the caller
				// keeps searching or uses a stub.
				gH_AssemblyInfo = Activator.CreateInstance(T) as GH_AssemblyInfo;
				if (gH_AssemblyInfo == null)
				{
					return null;
				}
				try
				{
					// Reads Id only to see whether the getter throws. If it does, a message box is
					// shown and null makes the caller use a stub.
					Guid id = gH_AssemblyInfo.Id;
				}
				catch (Exception)
				{
					var stringBuilder = new StringBuilder();
					stringBuilder.AppendLine("It appears the ID for the GHA assembly info object is not");
					stringBuilder.AppendLine("correct. This is probably the result of a bug in the");
					stringBuilder.AppendLine("Visual Studio GHA templates, which is totally our fault.");
					stringBuilder.AppendLine("Sorry.");
					stringBuilder.AppendLine();
					stringBuilder.AppendLine("Please find the class in your project which derives from");
					stringBuilder.AppendLine("GH_AssemblyInfo and make sure the ID property returns");
					stringBuilder.AppendLine("a valid Guid. If you're not the developer of this plugin");
					stringBuilder.AppendLine("then please disregard this message.");
					stringBuilder.AppendLine();
					stringBuilder.AppendLine("In the meantime we've replaced your custom assembly");
					stringBuilder.AppendLine("info with a stub implementation.");
					System.Windows.Forms.MessageBox.Show(stringBuilder.ToString(), gH_AssemblyInfo.Name + " Loading Problem", MessageBoxButtons.OK, MessageBoxIcon.Hand);
					return null;
				}
				return gH_AssemblyInfo;
			}
			catch (Exception)
			{
				return null;
			}
		}

		/// <summary>
		/// Adds an Object proxy to the collection.
		/// </summary>
		/// <param name="proxy">Object proxy you want to register.</param>
		/// <returns>True on success, false on failure.</returns>
		/// <exception cref="T:System.ArgumentNullException">Proxy is null.</exception>
		public bool AddProxy(IGH_ObjectProxy proxy)
		{
			if (proxy == null)
			{
				throw new ArgumentNullException("proxy");
			}
			// Any proxy already under the same Guid is removed first, so this always replaces and
			// always returns true.
			RemoveCachedObject(proxy.Guid);
			m_objects.Add(proxy.Guid, proxy);
			return true;
		}

		/// <summary>
		/// Adds an AssemblyInfo class to the collection.
		/// </summary>
		/// <param name="assemblyInfo"></param>
		/// <returns>True on success, false on failure.</returns>
		/// <exception cref="T:System.ArgumentException">The ID of the specified AssemblyInfo class is already present in the collection.</exception>
		public bool AddProxyLibraryInfo(GH_AssemblyInfo assemblyInfo)
		{
			// Rejects a second info with an Id already present by throwing. ParseGHA adds to
			// m_assemblies directly and skips this check.
			if (m_assemblies.FirstOrDefault((GH_AssemblyInfo x) => x.Id.Equals(assemblyInfo.Id)) == null)
			{
				m_assemblies.Add(assemblyInfo);
				return true;
			}
			throw new ArgumentException($"The computed assembly ID for this assembly is: {assemblyInfo.Id} {Environment.NewLine}This value is already present.");
		}

		private void LoadDocObject(Type T, GH_AssemblyInfo assembly, ref GH_GuidConflictSolution conflictSolution)
		{
			IGH_DocumentObject iGH_DocumentObject = null;
			string fullName = T.FullName;
			try
			{
				// A constructor failure records one error per exception in the chain, numbered
				// from level 1 for the outer one: an exception wrapping one inner gives two
				// entries, levels 1 and 2.
				iGH_DocumentObject = (IGH_DocumentObject)Activator.CreateInstance(T);
			}
			catch (Exception ex)
			{
				Exception ex2 = ex;
				int num = 1;
				while (ex2 != null)
				{
					m_errors.Add(new GH_LoadingException($"Object: {T.Name} (level {num})", ex2));
					ex2 = ex2.InnerException;
					num = checked(num + 1);
				}
				return;
			}
			checked
			{
				GH_CompiledObjectProxy gH_CompiledObjectProxy = new GH_CompiledObjectProxy(iGH_DocumentObject, assembly);
				// A Guid clash counts as discarded even when the new proxy wins. The prompt runs
				// unless an earlier answer in this assembly was Replace All or Skip All. Unset,
				// Skip and Skip All keep the existing proxy; every other answer replaces it.
				if (IsObjectCached(gH_CompiledObjectProxy.Guid))
				{
					m_discarded++;
					ConflictSolutionPrompt(m_objects[gH_CompiledObjectProxy.Guid], gH_CompiledObjectProxy, ref conflictSolution);
					switch (conflictSolution)
					{
					case GH_GuidConflictSolution.Unset:
					case GH_GuidConflictSolution.Skip:
					case GH_GuidConflictSolution.SkipAll:
						break;
					default:
						AddProxy(gH_CompiledObjectProxy);
						break;
					}
				}
				else
				{
					AddProxy(gH_CompiledObjectProxy);
				}
			}
		}

		private void LoadGraphObject(Type T)
		{
			// An instance is made only to read GraphTypeID; the proxy stores the Type, and
			// EmitGraph creates new instances from it. Exceptions here are not caught and leave
			// ParseGHA.
			IGH_Graph iGH_Graph = (IGH_Graph)Activator.CreateInstance(T);
			if (!m_graphs.ContainsKey(iGH_Graph.GraphTypeID))
			{
				m_graphs.Add(iGH_Graph.GraphTypeID, new GH_GraphProxy(iGH_Graph, T));
			}
		}

		private void LoadHintObject(Type T)
		{
			m_hints.Add(T);
		}

		private void LoadUpgradeObject(Type T)
		{
			// Of two upgraders for the same source Guid, the one with the greater Version stays:
			// an existing 1.0 gives way to 1.1, and an equal or lower Version is ignored.
			IGH_UpgradeObject iGH_UpgradeObject = (IGH_UpgradeObject)Activator.CreateInstance(T);
			Guid upgradeFrom = iGH_UpgradeObject.UpgradeFrom;
			if (m_upgraders.ContainsKey(upgradeFrom))
			{
				if (m_upgraders[upgradeFrom].Version < iGH_UpgradeObject.Version)
				{
					m_upgraders.Remove(upgradeFrom);
				}
				else
				{
					return;
				}
			}
			m_upgraders.Add(iGH_UpgradeObject.UpgradeFrom, iGH_UpgradeObject);
		}

		private void LoadSettingCategory(Type T)
		{
			IGH_SettingCategory iGH_SettingCategory = (IGH_SettingCategory)Activator.CreateInstance(T);
			foreach (IGH_SettingCategory settingCategory in m_settingCategories)
			{
				// Names match without case. A later category replaces an earlier one only when the
				// earlier has no icon and the later has one, and the replacement moves to the end
				// of the list.
				if (settingCategory.Name.Equals(iGH_SettingCategory.Name, StringComparison.OrdinalIgnoreCase))
				{
					if (settingCategory.Icon == null && iGH_SettingCategory.Icon != null)
					{
						m_settingCategories.Remove(settingCategory);
						m_settingCategories.Add(iGH_SettingCategory);
					}
					// Returning right after the Remove keeps the foreach from continuing over the
					// changed list.
					return;
				}
			}
			m_settingCategories.Add(iGH_SettingCategory);
		}

		private void LoadSettingFrontend(Type T)
		{
			IGH_SettingFrontend item = (IGH_SettingFrontend)Activator.CreateInstance(T);
			m_settingFrontends.Add(item);
		}

		private void ConflictSolutionPrompt(IGH_ObjectProxy A, IGH_ObjectProxy B, ref GH_GuidConflictSolution solution)
		{
			// No dialog appears once the answer is Replace All or Skip All; otherwise the user's
			// choice for this pair, A existing and B incoming, becomes the shared solution.
			if (solution != GH_GuidConflictSolution.ReplaceAll)
			{
				if (solution != GH_GuidConflictSolution.SkipAll)
				{
					var gH_ComponentGuidConflictDialog = new GH_ComponentGuidConflictDialog();
					gH_ComponentGuidConflictDialog.SetupDialog(A, B);
					GH_EtoUtil.CenterFormOnScreen(gH_ComponentGuidConflictDialog, limitToScreen: true);
					gH_ComponentGuidConflictDialog.ShowModal(RhinoEtoApp.MainWindow);
					solution = gH_ComponentGuidConflictDialog.Solution;
				}
			}
		}

		private void CreateLoadingUI()
		{
			// Any earlier banner and progress dialog are closed first, so repeated calls don't
			// leave windows behind.
			DestroyLoadingUI();
			m_banner = new GH_Banner();
			GH_WindowsFormUtil.CenterFormOnScreen(m_banner, limitToScreen: false);
			m_banner.ShowEasterEggs = false;
			m_banner.ShowLibraryIcons = false;
			m_banner.Show(Win32.MainRhinoWindow());
			m_progress = new GH_ParseAssemblyProgressDialog();
			// The progress dialog sits just under the banner, overlapping it by one pixel, at the
			// banner's width and 26 pixels high.
			m_progress.Location = new System.Drawing.Point(m_banner.Left, checked(m_banner.Bottom - 1));
			m_progress.Height = 26;
			m_progress.Width = m_banner.Width;
		}

		/// <summary>
		/// Forcibly destroys the Grasshopper loading user interface.
		/// </summary>
		public void DestroyLoadingUI()
		{
			// Both parts are optional and set to null once disposed, so the method can run any
			// number of times.
			if (m_progress != null)
			{
				m_progress.Hide();
				m_progress.Close();
				m_progress.Dispose();
				m_progress = null;
			}
			if (m_banner != null)
			{
				m_banner.Hide();
				m_banner.Close();
				m_banner.Dispose();
				m_banner = null;
			}
		}

		/// <summary>
		/// Adds a new short category reference to the server.
		/// </summary>
		/// <param name="fullCategoryName">Name of a category as returned by IGH_ObjectProxy.Category.</param>
		/// <param name="categoryAbbreviation">Shorter three or four letter abbreviation.</param>
		public void AddCategoryShortName(string fullCategoryName, string categoryAbbreviation)
		{
			if (string.IsNullOrWhiteSpace(fullCategoryName))
			{
				throw new ArgumentNullException("fullCategoryName");
			}
			if (string.IsNullOrWhiteSpace(categoryAbbreviation))
			{
				throw new ArgumentNullException("categoryAbbreviation");
			}
			checked
			{
				// An already registered name, matched without case, is ignored silently, before
				// the length check runs. The abbreviation must be at least one character shorter:
				// for "Maths" (5 characters) "Math" is accepted and "Maths" throws.
				if (!m_categoryShort.ContainsKey(fullCategoryName))
				{
					if (categoryAbbreviation.Length > fullCategoryName.Length - 1)
					{
						throw new ArgumentException("categoryAbbreviation should be *shorter* than the full name.");
					}
					m_categoryShort.Add(fullCategoryName, categoryAbbreviation);
				}
			}
		}

		/// <summary>
		/// Adds a new category symbol reference to the server.
		/// </summary>
		/// <param name="fullCategoryName">Name of a category as returned by IGH_ObjectProxy.Category.</param>
		/// <param name="symbol">Symbol to assign to this category.</param>
		public void AddCategorySymbolName(string fullCategoryName, char symbol)
		{
			if (string.IsNullOrWhiteSpace(fullCategoryName))
			{
				throw new ArgumentNullException("fullCategoryName");
			}
			// Whitespace symbols are rejected; the first symbol registered for a name wins.
			if (char.IsWhiteSpace(symbol))
			{
				throw new ArgumentNullException("symbol");
			}
			if (!m_categorySymbol.ContainsKey(fullCategoryName))
			{
				m_categorySymbol.Add(fullCategoryName, symbol.ToString());
			}
		}

		/// <summary>
		/// Adds a new category icon reference to the server.
		/// </summary>
		/// <param name="fullCategoryName">Name of a category as returned by IGH_ObjectProxy.Category.</param>
		/// <param name="icon">Icon to display for this category. Dimensions of the icon should be 16x16 pixels.</param>
		public void AddCategoryIcon(string fullCategoryName, Bitmap icon)
		{
			if (string.IsNullOrWhiteSpace(fullCategoryName))
			{
				throw new ArgumentNullException("fullCategoryName");
			}
			if (icon == null)
			{
				throw new ArgumentNullException("icon");
			}
			if (!m_categoryIcons.ContainsKey(fullCategoryName))
			{
				// The given bitmap is redrawn into a new 16 by 16 premultiplied ARGB bitmap with
				// nearest-neighbour sampling, so a 24 by 24 icon is shrunk to fit; the caller's
				// bitmap is not stored.
				Bitmap bitmap = new Bitmap(16, 16, PixelFormat.Format32bppPArgb);
				Graphics graphics = Graphics.FromImage(bitmap);
				graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighSpeed;
				graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.NearestNeighbor;
				graphics.DrawImage(icon, 0, 0, 16, 16);
				graphics.Dispose();
				m_categoryIcons.Add(fullCategoryName, bitmap);
			}
		}

		/// <summary>
		/// Gets the shorter category reference name for a given category.
		/// </summary>
		/// <param name="fullName">Full name of a category (not a three or four letter abbreviation)</param>
		/// <returns>Short name for the input category.</returns>
		public string GetCategoryShortName(string fullName)
		{
			if (string.IsNullOrWhiteSpace(fullName))
			{
				return string.Empty;
			}
			if (m_categoryShort.ContainsKey(fullName))
			{
				return m_categoryShort[fullName];
			}
			// Falls back to the full name when no abbreviation is registered.
			return fullName;
		}

		/// <summary>
		/// Gets the category symbol name for a given category.
		/// </summary>
		/// <param name="fullName">Full name of a category (not a three or four letter abbreviation)</param>
		/// <returns>Short name for the input category.</returns>
		public string GetCategorySymbolName(string fullName)
		{
			if (string.IsNullOrWhiteSpace(fullName))
			{
				return string.Empty;
			}
			if (m_categorySymbol.ContainsKey(fullName))
			{
				return m_categorySymbol[fullName];
			}
			// Falls back to the first character of the name, so "Params" gives "P".
			return fullName[0].ToString();
		}

		/// <summary>
		/// Gets the category icon for a given category.
		/// </summary>
		/// <param name="fullName">Full name of a category (not a three or four letter abbreviation)</param>
		/// <returns>A 16 by 16 icon.</returns>
		public Bitmap GetCategoryIcon(string fullName)
		{
			if (string.IsNullOrWhiteSpace(fullName))
			{
				return null;
			}
			if (m_categoryIcons.ContainsKey(fullName))
			{
				return m_categoryIcons[fullName];
			}
			// Without a registered icon, the upper-cased first letter picks a built-in letter
			// icon; "params" uses the P icon, and a first character outside A to Z gives null.
			switch (fullName.Substring(0, 1).ToUpperInvariant())
			{
			case "A":
				return Res_CategoryIcons.Category_A_16x16;
			case "B":
				return Res_CategoryIcons.Category_B_16x16;
			case "C":
				return Res_CategoryIcons.Category_C_16x16;
			case "D":
				return Res_CategoryIcons.Category_D_16x16;
			case "E":
				return Res_CategoryIcons.Category_E_16x16;
			case "F":
				return Res_CategoryIcons.Category_F_16x16;
			case "G":
				return Res_CategoryIcons.Category_G_16x16;
			case "H":
				return Res_CategoryIcons.Category_H_16x16;
			case "I":
				return Res_CategoryIcons.Category_I_16x16;
			case "J":
				return Res_CategoryIcons.Category_J_16x16;
			case "K":
				return Res_CategoryIcons.Category_K_16x16;
			case "L":
				return Res_CategoryIcons.Category_L_16x16;
			case "M":
				return Res_CategoryIcons.Category_M_16x16;
			case "N":
				return Res_CategoryIcons.Category_N_16x16;
			case "O":
				return Res_CategoryIcons.Category_O_16x16;
			case "P":
				return Res_CategoryIcons.Category_P_16x16;
			case "Q":
				return Res_CategoryIcons.Category_Q_16x16;
			case "R":
				return Res_CategoryIcons.Category_R_16x16;
			case "S":
				return Res_CategoryIcons.Category_S_16x16;
			case "T":
				return Res_CategoryIcons.Category_T_16x16;
			case "U":
				return Res_CategoryIcons.Category_U_16x16;
			case "V":
				return Res_CategoryIcons.Category_V_16x16;
			case "W":
				return Res_CategoryIcons.Category_W_16x16;
			case "X":
				return Res_CategoryIcons.Category_X_16x16;
			case "Y":
				return Res_CategoryIcons.Category_Y_16x16;
			case "Z":
				return Res_CategoryIcons.Category_Z_16x16;
			default:
				return null;
			}
		}

		/// <summary>
		/// Clears all Object proxies from the dictionary. This will break Grasshopper.
		/// </summary>
		public void Clear()
		{
			// Only graphs, object proxies, hints and the discard count are cleared; upgraders,
			// assemblies, aliases, settings and category data remain.
			m_graphs.Clear();
			m_objects.Clear();
			m_hints.Clear();
			m_discarded = 0;
		}

		/// <summary>
		/// Gets a library reference with a particular Guid;
		/// </summary>
		/// <param name="libraryId">Id of the library you're looking for.</param>
		/// <returns>An instance of the AssemblyInfo class if one was found, null otherwise.</returns>
		public GH_AssemblyInfo FindAssembly(Guid libraryId)
		{
			// A linear search that returns the first info with a matching Id.
			foreach (GH_AssemblyInfo assembly in m_assemblies)
			{
				if (assembly.Id == libraryId)
				{
					return assembly;
				}
			}
			return null;
		}

		/// <summary>
		/// Gets the assembly that registered with a particular IGH_DocumentObject.
		/// </summary>
		/// <param name="object">Component to find.</param>
		/// <returns>An instance of the AssemblyInfo class if one was found, null otherwise.</returns>
		public GH_AssemblyInfo FindAssemblyByObject(IGH_DocumentObject @object)
		{
			if (@object == null)
			{
				return null;
			}
			return FindAssemblyByObject(@object.ComponentGuid);
		}

		/// <summary>
		/// Gets the assembly that registered with a particular Component Guid.
		/// </summary>
		/// <param name="objectId">Component Id to find.</param>
		/// <returns>An instance of the AssemblyInfo class if one was found, null otherwise.</returns>
		public GH_AssemblyInfo FindAssemblyByObject(Guid objectId)
		{
			// The object's proxy is found by component Guid, and its LibraryGuid then selects the
			// assembly.
			IGH_ObjectProxy iGH_ObjectProxy = EmitObjectProxy(objectId);
			if (iGH_ObjectProxy == null)
			{
				return null;
			}
			return FindAssembly(iGH_ObjectProxy.LibraryGuid);
		}

		/// <summary>
		/// Tests whether any of the given objects can be upgraded.
		/// </summary>
		public bool IsUpgrader(IEnumerable<IGH_DocumentObject> objs)
		{
			// True as soon as one object's ComponentGuid has an upgrader; an empty sequence gives
			// false.
			foreach (IGH_DocumentObject documentObject in objs)
			{
				if (m_upgraders.ContainsKey(documentObject.ComponentGuid))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Finds the upgrade object registered for a particular Component Id.
		/// </summary>
		public IGH_UpgradeObject FindUpgrader(Guid target)
		{
			// IndexOfKey does a binary search, so the value is read by index without a second
			// lookup.
			int index = m_upgraders.IndexOfKey(target);
			if (index < 0)
			{
				return null;
			}
			return m_upgraders.Values[index];
		}

		/// <summary>
		/// Finds all components that are derived from a particular assembly.
		/// </summary>
		/// <param name="libraryID">Id of the library to find.</param>
		/// <returns></returns>
		public List<IGH_ObjectProxy> FindObjects(Guid libraryID)
		{
			var list = new List<IGH_ObjectProxy>();
			foreach (IGH_ObjectProxy value in m_objects.Values)
			{
				if (value.LibraryGuid == libraryID)
				{
					list.Add(value);
				}
			}
			return list;
		}

		/// <summary>
		/// Finds all registered object proxies that have hit the search query.
		/// </summary>
		/// <param name="terms">Search terms.</param>
		/// <param name="max_hits">Maximum number of hits, results exceeding this limit will not be returned.</param>
		/// <returns>A list of all hit objects, sorted with the most relevant one coming first.</returns>
		/// <exception cref="T:System.ArgumentNullException">If terms is null.</exception>
		public IList<IGH_ObjectProxy> FindObjects(string[] terms, int max_hits)
		{
			checked
			{
				if (terms == null)
				{
					throw new ArgumentNullException("terms");
				}
				if (terms.Length == 0)
				{
					return new List<IGH_ObjectProxy>();
				}
				// A leading "#" on any term turns on hidden and obsolete results for the whole
				// query and is removed from the term; a lone "#" only sets the flag. {" #pt ", "",
				// "#"} becomes the single term "pt" with the flag on.
				bool includeHiddenAndObsolete = false;
				var list = new List<string>();
				foreach (string item in terms)
				{
					string text = item;
					if (text != null)
					{
						text = text.Trim();
						if (text.Length != 0)
						{
							if (text.StartsWith("#", StringComparison.OrdinalIgnoreCase))
							{
								includeHiddenAndObsolete = true;
								if (text.Length == 1)
								{
									continue;
								}
								text = text.Substring(1);
							}
							list.Add(text);
						}
					}
				}
				terms = list.ToArray();
				if (terms.Length == 0)
				{
					return new List<IGH_ObjectProxy>();
				}
				// One HitIndex per proxy, at the same index as m_objects.Values, so weights can be
				// mapped back after sorting.
				HitIndex[] hits = new HitIndex[m_objects.Count - 1 + 1];
				int num = m_objects.Count - 1;
				for (int i = 0; i <= num; i++)
				{
					hits[i] = new HitIndex(i, m_objects.Values[i].Desc.Name);
				}
				StringComparison comparisonType = StringComparison.OrdinalIgnoreCase;
				foreach (string term in terms)
				{
					// Each alias that names a proxy adds 10000 per term, enough to rank it above
					// text matches. Obsolete targets get nothing unless "#" was used; hidden ones
					// are not filtered in this step.
					List<Guid> targets = AliasTargets(term);
					foreach (Guid targetId in targets)
					{
						int num2 = m_objects.Count - 1;
						for (int i = 0; i <= num2; i++)
						{
							if (!(m_objects.Values[i].Guid == targetId))
							{
								continue;
							}
							if (!includeHiddenAndObsolete && m_objects.Values[i].Obsolete)
							{
								continue;
							}
							hits[i].m_weight += 10000.0;
						}
					}
				}
				int num3 = m_objects.Count - 1;
				for (int i = 0; i <= num3; i++)
				{
					IGH_ObjectProxy iGH_ObjectProxy = m_objects.Values[i];
					// Hidden proxies get no text weight unless "#" was used.
					if (!includeHiddenAndObsolete && iGH_ObjectProxy.Exposure == GH_Exposure.hidden)
					{
						continue;
					}
					foreach (string term in terms)
					{
						// For each term, a name match weighs ten times, nickname and each keyword
						// once, and the description one tenth.
						hits[i].m_weight += 10 * GH_StringMatcher.ComputeWeight(iGH_ObjectProxy.Desc.Name, term, comparisonType);
						hits[i].m_weight += GH_StringMatcher.ComputeWeight(iGH_ObjectProxy.Desc.NickName, term, comparisonType);
						IEnumerable<string> keywords = iGH_ObjectProxy.Desc.Keywords;
						if (keywords != null)
						{
							foreach (string item4 in keywords)
							{
								hits[i].m_weight += GH_StringMatcher.ComputeWeight(item4, term, GH_MatchLevel.All, comparisonType);
							}
						}
						hits[i].m_weight += 0.1 * GH_StringMatcher.ComputeWeight(iGH_ObjectProxy.Desc.Description, term, GH_MatchLevel.All, comparisonType);
					}
				}
				// Sorting ascending and reversing puts the heaviest first; at equal weight the
				// shorter name comes first. Collection stops at the first weight of zero or less,
				// or at max_hits, so a max_hits of zero or less returns an empty list.
				Array.Sort(hits);
				Array.Reverse(hits);
				var results = new List<IGH_ObjectProxy>();
				int num4 = hits.Length - 1;
				for (int i = 0; i <= num4; i++)
				{
					int objectIndex = hits[i].m_index;
					if (hits[i].m_weight <= 0.0)
					{
						break;
					}
					if (i >= max_hits)
					{
						break;
					}
					results.Add(m_objects.Values[objectIndex]);
				}
				return results;
			}
		}

		/// <summary>
		/// Finds an object with a given name.
		/// </summary>
		/// <param name="name">Exact name of the object to find.</param>
		/// <param name="ignoreWhiteSpace">If true, white space is ignored during comparison.</param>
		/// <param name="ignoreCapitalisation">If true, capitalisation is ignored during comparison.</param>
		/// <returns></returns>
		public IGH_ObjectProxy FindObjectByName(string name, bool ignoreWhiteSpace, bool ignoreCapitalisation)
		{
			if (ignoreWhiteSpace)
			{
				name = StripWhitespace(name);
			}
			// Returns the first visible, non-obsolete proxy in Guid order whose name matches; when
			// no proxy matches it returns null.
			StringComparison comparisonType = StringComparison.Ordinal;
			if (ignoreCapitalisation)
			{
				comparisonType = StringComparison.OrdinalIgnoreCase;
			}
			foreach (IGH_ObjectProxy value in m_objects.Values)
			{
				if (value.Exposure != GH_Exposure.hidden && !value.Obsolete)
				{
					string text = value.Desc.Name;
					if (ignoreWhiteSpace)
					{
						text = StripWhitespace(text);
					}
					if (text.Equals(name, comparisonType))
					{
						return value;
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Removes spaces, tabs, carriage returns and line feeds only.
		/// </summary>
		private string StripWhitespace(string text)
		{
			text = text.Replace(" ", string.Empty);
			text = text.Replace("\t", string.Empty);
			text = text.Replace("\r", string.Empty);
			text = text.Replace("\n", string.Empty);
			return text;
		}

		/// <summary>
		/// Forcibly loads all aliases from disk into memory.
		/// This overrides any existing items.
		/// </summary>
		public void LoadAliases()
		{
			// The in-memory list is cleared first, so a missing or unreadable file leaves no
			// aliases at all.
			m_aliases.Clear();
			// The settings folder string must end with a separator, since the file name is
			// appended directly.
			string text = $"{Folders.SettingsFolder}grasshopper_aliases.xml";
			if (!File.Exists(text))
			{
				return;
			}
			var gH_LooseChunk = new GH_LooseChunk("Aliases");
			try
			{
				string xml_Source = File.ReadAllText(text);
				gH_LooseChunk.Deserialize_Xml(xml_Source);
			}
			catch (Exception)
			{
				return;
			}
			checked
			{
				int count = default(int);
				// A missing Count leaves zero and the loop does not run.
				gH_LooseChunk.TryGetInt32("Count", ref count);
				int num2 = count - 1;
				for (int i = 0; i <= num2; i++)
				{
					string aliasText = string.Empty;
					Guid guid = Guid.Empty;
					// A record missing its alias text or its target is skipped. One record can
					// hold several aliases, and StringToAlias splits them into one entry each for
					// the same target.
					gH_LooseChunk.TryGetString("Alias", i, ref aliasText);
					gH_LooseChunk.TryGetGuid("Target", i, ref guid);
					if (string.IsNullOrEmpty(aliasText) || guid == Guid.Empty)
					{
						continue;
					}
					string[] names = GH_Alias.StringToAlias(aliasText);
					if (names == null || names.Length == 0)
					{
						continue;
					}
					foreach (string name in names)
					{
						m_aliases.Add(new GH_Alias(name, guid));
					}
				}
			}
		}

		/// <summary>
		/// Forcibly writes all aliases from memory to disk.
		/// </summary>
		public void SaveAliases()
		{
			checked
			{
				if (m_aliases != null)
				{
					// An empty alias list deletes the file instead of writing an empty one; IO
					// errors are ignored here and below.
					if (m_aliases.Count == 0)
					{
						try
						{
							string path = $"{Folders.SettingsFolder}grasshopper_aliases.xml";
							File.Delete(path);
						}
						catch (Exception)
						{
						}
					}
					else
					{
						var gH_LooseChunk = new GH_LooseChunk("Aliases");
						int recordIndex = 0;
						// Groups aliases by target into one record each: take the first remaining
						// target, then collect and remove every entry for it, walking backwards.
						// [(sum,G1),(add,G2),(plus,G1)] gives record 0 for G1 with plus then sum,
						// and record 1 for G2 with add, so Count is 2.
						var remaining = new List<GH_Alias>(m_aliases);
						while (true)
						{
							if (remaining.Count <= 0)
							{
								break;
							}
							Guid target = remaining[0].Target;
							var aliases = new List<string>();
							for (int i = remaining.Count - 1; i >= 0; i += -1)
							{
								if (remaining[i].Target == target)
								{
									aliases.Add(remaining[i].Alias);
									remaining.RemoveAt(i);
								}
							}
							if (aliases.Count != 0)
							{
								gH_LooseChunk.SetGuid("Target", recordIndex, target);
								gH_LooseChunk.SetString("Alias", recordIndex, GH_Alias.AliasToString(aliases));
								recordIndex++;
							}
						}
						gH_LooseChunk.SetInt32("Count", recordIndex);
						try
						{
							string path2 = $"{Folders.SettingsFolder}grasshopper_aliases.xml";
							string contents = gH_LooseChunk.Serialize_Xml();
							File.WriteAllText(path2, contents);
						}
						catch (Exception)
						{
						}
					}
				}
			}
		}

		/// <summary>
		/// Adds new alias or aliases for a particular ComponentID.
		/// </summary>
		/// <param name="alias">Alias or aliases to add.</param>
		/// <param name="target">Target Component Id.</param>
		public void AddAlias(string alias, Guid target)
		{
			string[] array = GH_Alias.StringToAlias(alias);
			if (array != null)
			{
				foreach (string name in array)
				{
					// Null or empty pieces are skipped. There is no duplicate check, and Aliases
					// and AliasTargets deduplicate when read.
					if (name != null && name.Length > 0)
					{
						m_aliases.Add(new GH_Alias(name, target));
					}
				}
			}
		}

		/// <summary>
		/// Sets a new aliasing string for a particular ComponentID.
		/// </summary>
		/// <param name="alias">Alias or aliases to add. These will replace existing aliases.</param>
		/// <param name="target">Target Component Id.</param>
		public void SetAlias(string alias, Guid target)
		{
			// Removes every alias for the target before adding the new ones; changes stay in
			// memory until SaveAliases.
			for (int num = m_aliases.Count - 1; num >= 0; num += -1)
			{
				if (m_aliases[num].Target == target)
				{
					m_aliases.RemoveAt(num);
				}
			}
			AddAlias(alias, target);
		}

		/// <summary>
		/// Gets a string containing all aliases for a specific ComponentId.
		/// </summary>
		/// <param name="target"></param>
		/// <returns></returns>
		public string GetAlias(Guid target)
		{
			List<string> list = new List<string>();
			checked
			{
				int num = m_aliases.Count - 1;
				for (int i = 0; i <= num; i++)
				{
					if (m_aliases[i].Target == target)
					{
						list.Add(m_aliases[i].Alias);
					}
				}
				// Collects the target's aliases in list order and joins them with AliasToString.
				return GH_Alias.AliasToString(list);
			}
		}

		/// <summary>
		/// Gets all targets for a particular alias, and therefore all sub-strings of a particular alias.
		/// For example: aliases "multiplication, product" would create two aliases 'multiplication' and 'product'.
		/// Calling AliasTarget("multiplication") would yield the sub-alias 'multiplication' instead of the entire set.
		/// </summary>
		public List<Guid> AliasTargets(string alias)
		{
			checked
			{
				List<Guid> list = new List<Guid>();
				int num = m_aliases.Count - 1;
				for (int i = 0; i <= num; i++)
				{
					// Exact match on one alias entry, ignoring case; each target appears once, in
					// order of first match.
					if (alias.Equals(m_aliases[i].Alias, StringComparison.OrdinalIgnoreCase) && !list.Contains(m_aliases[i].Target))
					{
						list.Add(m_aliases[i].Target);
					}
				}
				return list;
			}
		}

		public IGH_ObjectProxy EmitObjectProxy(Guid id)
		{
			// Returns the registered proxy, not a new instance.
			int num = m_objects.IndexOfKey(id);
			if (num < 0)
			{
				return null;
			}
			return m_objects.Values[num];
		}

		public Bitmap EmitObjectIcon(Guid id)
		{
			int num = m_objects.IndexOfKey(id);
			if (num < 0)
			{
				return null;
			}
			return m_objects.Values[num].Icon;
		}

		/// <summary>
		/// Emits a new instance of a particular type of DocumentObject
		/// </summary>
		public IGH_DocumentObject EmitObject(Guid id)
		{
			if (m_objects.ContainsKey(id))
			{
				IGH_ObjectProxy iGH_ObjectProxy = m_objects[id];
				// Each call builds a new object through the proxy.
				return iGH_ObjectProxy.CreateInstance();
			}
			return null;
		}

		/// <summary>
		/// Emits a new instance of a particular type of IGH_Graph.
		/// </summary>
		public IGH_Graph EmitGraph(Guid id)
		{
			if (m_graphs.ContainsKey(id))
			{
				// Each call creates a new graph from the stored type.
				Type type = m_graphs[id].Type;
				object obj = Activator.CreateInstance(type);
				return (IGH_Graph)obj;
			}
			return null;
		}

		public bool IsObjectCached(Guid id)
		{
			return m_objects.ContainsKey(id);
		}

		public bool IsGraphCached(Guid id)
		{
			return m_graphs.ContainsKey(id);
		}

		/// <summary>
		/// Removes a proxy from the cache.
		/// </summary>
		public bool RemoveCachedObject(Guid id)
		{
			return m_objects.Remove(id);
		}

		/// <summary>
		/// Removes a user object proxy from the cache.
		/// </summary>
		public bool RemoveCachedObject(string userObjectFilePath)
		{
			checked
			{
				// Removes only the first user-object proxy whose Location matches, ignoring case;
				// returning right away avoids the index shift RemoveAt causes.
				for (int i = 0; i <= m_objects.Count - 1; i++)
				{
					IGH_ObjectProxy iGH_ObjectProxy = m_objects.Values[i];
					if (iGH_ObjectProxy.Kind == GH_ObjectType.UserObject && iGH_ObjectProxy.Location.Equals(userObjectFilePath, StringComparison.OrdinalIgnoreCase))
					{
						m_objects.RemoveAt(i);
						return true;
					}
				}
				return false;
			}
		}

		/// <summary>
		/// Scans all registered User Object proxies and removes any whose disk-path no longer exist.
		/// </summary>
		public void ClearStaleUserObjects()
		{
			// Guids are gathered first and removed afterwards, because removing inside the index
			// loop would shift the remaining Values.
			var list = new List<Guid>();
			checked
			{
				for (int i = 0; i <= m_objects.Count - 1; i++)
				{
					IGH_ObjectProxy iGH_ObjectProxy = m_objects.Values[i];
					if (iGH_ObjectProxy.Kind == GH_ObjectType.UserObject && !File.Exists(iGH_ObjectProxy.Location))
					{
						list.Add(iGH_ObjectProxy.Guid);
					}
				}
				foreach (Guid item in list)
				{
					m_objects.Remove(item);
				}
			}
		}

		/// <summary>
		/// Removes a graph from the cache.
		/// </summary>
		public bool RemoveCachedGraph(Guid id)
		{
			return m_graphs.Remove(id);
		}

		/// <summary>
		/// Asks the user for the properties of a new user object based on the given object and saves it.
		/// </summary>
		/// <param name="obj">Object to create the user object from.</param>
		/// <returns>True if the user object was saved, false if the dialog was cancelled.</returns>
		public static bool NewUserObject(IGH_DocumentObject obj)
		{
			const bool value = true;
			var gH_SettingsServer = new GH_SettingsServer("grasshopper_userobject");
			var gH_UserObjectProperties = new GH_UserObjectProperties();
			GH_EtoUtil.CenterFormOnCursor(gH_UserObjectProperties, limitToScreen: true);
			gH_UserObjectProperties.ObjectIcon = obj.Icon_24x24;
			gH_UserObjectProperties.txtName.Text = obj.Name;
			gH_UserObjectProperties.txtNickName.Text = obj.NickName;
			gH_UserObjectProperties.txtDescription.Text = obj.Description;
			gH_UserObjectProperties.cmbCategory.Text = gH_SettingsServer.GetValue("DefaultCategory", "User");
			gH_UserObjectProperties.cmbSubCategory.Text = gH_SettingsServer.GetValue("DefaultSubCategory", "Default");
			gH_UserObjectProperties.chkHidden.Checked = gH_SettingsServer.GetValue("DefaultHidden", @default: false);
			gH_UserObjectProperties.chkDropDown.Checked = gH_SettingsServer.GetValue("DefaultDropDown", @default: false);
			// The stored default section is clamped to 1 through 7, so a stored 0 shows as 1 and a
			// 9 as 7.
			int section = gH_SettingsServer.GetValue("DefaultSection", 1);
			section = Math.Max(section, 1);
			section = Math.Min(section, 7);
			gH_UserObjectProperties.SliderSection.Value = section;
			if (gH_UserObjectProperties.ShowModal(Instances.EtoDocumentEditor))
			{
				gH_SettingsServer.SetValue("DefaultCategory", gH_UserObjectProperties.cmbCategory.Text);
				gH_SettingsServer.SetValue("DefaultSubCategory", gH_UserObjectProperties.cmbSubCategory.Text);
				bool? @checked = gH_UserObjectProperties.chkHidden.Checked;
				// A nullable check box counts as true only when it has a value and that value is
				// true.
				gH_SettingsServer.SetValue("DefaultHidden", @checked.GetValueOrDefault() == value && @checked.HasValue);
				@checked = gH_UserObjectProperties.chkDropDown.Checked;
				gH_SettingsServer.SetValue("DefaultDropDown", @checked.GetValueOrDefault() == value && @checked.HasValue);
				gH_SettingsServer.SetValue("DefaultSection", Convert.ToInt32(gH_UserObjectProperties.SliderSection.Value));
				gH_SettingsServer.WritePersistentSettings();
			}
			else
			{
				return false;
			}
			// Reached only after the dialog was accepted and its choices saved as defaults for
			// next time.
			var gH_UserObject = new GH_UserObject();
			gH_UserObject.Icon = gH_UserObjectProperties.ObjectIcon;
			gH_UserObject.Exposure = gH_UserObjectProperties.Exposure;
			gH_UserObject.BaseGuid = obj.ComponentGuid;
			gH_UserObject.Description.CopyFrom(gH_UserObjectProperties.InstanceDescription);
			// A default path is created that avoids clashing with existing files, and the object's
			// data is copied before the file is saved.
			gH_UserObject.CreateDefaultPath(avoid_conflict: true);
			gH_UserObject.SetDataFromObject(obj);
			gH_UserObject.SaveToFile();
			return true;
		}

		public static void UpdateRibbonUI()
		{
			// Does nothing when no document editor exists.
			if (Instances.DocumentEditor != null)
			{
				Instances.DocumentEditor.Ribbon.PopulateRibbon();
			}
		}

		/// <summary>
		/// Compares two proxies based on Location, and therefore sorts them nicely in the Ribbon, etc.
		/// </summary>
		public static int CompareProxies(IGH_ObjectProxy A, IGH_ObjectProxy B)
		{
			// Nulls sort first and hidden proxies last, with hidden ones ordered by name.
			if (A == null)
			{
				if (B == null)
				{
					return 0;
				}
				return -1;
			}
			if (B == null)
			{
				return 1;
			}
			if (A.Exposure == GH_Exposure.hidden)
			{
				if (B.Exposure == GH_Exposure.hidden)
				{
					return A.Desc.Name.CompareTo(B.Desc.Name);
				}
				return 1;
			}
			if (B.Exposure == GH_Exposure.hidden)
			{
				return -1;
			}
			// -65537 clears bit 16 only, leaving the section bits; the dropdown flag is tested
			// separately below.
			int sectionA = (int)A.Exposure & -65537;
			int sectionB = (int)B.Exposure & -65537;
			bool dropdownA = (A.Exposure & GH_Exposure.dropdown) == GH_Exposure.dropdown;
			bool dropdownB = (B.Exposure & GH_Exposure.dropdown) == GH_Exposure.dropdown;
			// A proxy without a section is treated as septenary, matching CompleteRibbonLayout.
			if (sectionA == 0)
			{
				sectionA = (int)GH_Exposure.septenary;
			}
			if (sectionB == 0)
			{
				sectionB = (int)GH_Exposure.septenary;
			}
			// Lower sections come first. Within a section a plain item comes before a dropdown
			// one, then names are compared.
			int order = sectionA.CompareTo(sectionB);
			if (order == 0)
			{
				if (!dropdownA && dropdownB)
				{
					return -1;
				}
				if (dropdownA && !dropdownB)
				{
					return 1;
				}
				return A.Desc.Name.CompareTo(B.Desc.Name);
			}
			return order;
		}

		private void CreateUserDirectoryWatcher()
		{
			// Any earlier watcher is disposed first. Only the default user-object folder is
			// watched, and none is made when it doesn't exist.
			DestroyUserDirectoryWatcher();
			string defaultUserObjectFolder = Folders.DefaultUserObjectFolder;
			if (Directory.Exists(defaultUserObjectFolder))
			{
				m_userDirWatcher = GH_FileWatcher.CreateDirectoryWatcher(defaultUserObjectFolder, "*.ghuser", GH_FileWatcherEvents.All, UserDirectoryFileEvent);
			}
		}

		private void DestroyUserDirectoryWatcher()
		{
			if (m_userDirWatcher != null)
			{
				m_userDirWatcher.Dispose();
				m_userDirWatcher = null;
			}
		}

		private void UserDirectoryFileEvent(GH_FileWatcher sender, string path, WatcherChangeTypes e)
		{
			try
			{
				switch (e)
				{
				// A deletion removes the proxy with that path, then sweeps any others whose files
				// are gone, then refreshes the ribbon.
				case WatcherChangeTypes.Deleted:
					RhinoApp.WriteLine("Grasshopper User Object removed: {0}", path);
					RemoveCachedObject(path);
					ClearStaleUserObjects();
					UpdateRibbonUI();
					break;
				case WatcherChangeTypes.Created:
				{
					RhinoApp.WriteLine("Grasshopper User Object created: {0}", path);
					// The file is read, any proxy from the same path is dropped, stale ones are
					// swept, and the new proxy is added; AddProxy also replaces a proxy with the
					// same Guid.
					var userObject = new GH_UserObject(path);
					var aObject = new GH_UserObjectProxy(userObject);
					RemoveCachedObject(path);
					ClearStaleUserObjects();
					AddProxy(aObject);
					UpdateRibbonUI();
					break;
				}
				// Renames and changes are handled as creations of the reported path.
				case WatcherChangeTypes.Renamed:
					UserDirectoryFileEvent(sender, path, WatcherChangeTypes.Created);
					break;
				case WatcherChangeTypes.Changed:
					UserDirectoryFileEvent(sender, path, WatcherChangeTypes.Created);
					break;
				}
			}
			catch (Exception ex2)
			{
				// Exceptions are only printed, with their inner messages, and never propagate to
				// the watcher.
				RhinoApp.WriteLine("Grasshopper User Object handling threw an exception for: {0}", path);
				Exception ex3 = ex2;
				while (true)
				{
					if (ex3 != null)
					{
						RhinoApp.WriteLine("  GH_UserObject exception: {0}", ex3.Message);
						ex3 = ex3.InnerException;
						continue;
					}
					break;
				}
			}
		}

		private class IgnoreCaseComparer : IComparer<string>, IEqualityComparer<string>
		{
			/// <summary>
			/// Supplies the case-insensitive ordering for the category lists and the equality used
			/// by Contains in ExternalFiles.
			/// </summary>
			public int Compare(string x, string y)
			{
				return string.Compare(x, y, StringComparison.OrdinalIgnoreCase);
			}

			public bool Equals(string x, string y)
			{
				return x.Equals(y, StringComparison.OrdinalIgnoreCase);
			}

			public int GetHashCode(string obj)
			{
				return obj.GetHashCode();
			}
		}

		private class HitIndex : IComparable<HitIndex>
		{
			/// <summary>
			/// Position of the proxy in m_objects.Values when the search began.
			/// </summary>
			public int m_index;

			public string m_name;

			/// <summary>
			/// Total relevance from alias and text matches; zero or less means no hit.
			/// </summary>
			public double m_weight;

			public HitIndex(int index, string name)
			{
				m_index = index;
				m_name = name;
				m_weight = 0.0;
			}

			/// <summary>
			/// Ranks by weight; at equal weight the shorter name compares greater. For "Point" and
			/// "Point Oriented" at the same weight, "Point" compares greater and so comes first
			/// after FindObjects reverses the sort.
			/// </summary>
			public int CompareTo(HitIndex other)
			{
				int result = m_weight.CompareTo(other.m_weight);
				if (result == 0)
				{
					result = other.m_name.Length.CompareTo(m_name.Length);
				}
				return result;
			}
		}

		/// <summary>
		/// Handler type for GHAFileLoaded; the arguments carry the assembly info that was just
		/// registered.
		/// </summary>
		public delegate void GHAFileLoadedEventHandler(object sender, GH_GHALoadingEventArgs e);
	}
}
