/*
 * Gathers four separate stores for platforms, transports, packages and startups behind one
 * COM-visible object, and supplies the localized names and messages they use. Load(string) gives
 * each store its own .xml file name built from one base name and then loads all four. Reload and
 * Save go through the same four stores in the same order. The container properties return null
 * until Load(string) has run. SR looks up resource strings by numeric id from a resource assembly
 * that it loads lazily from the all-users application data folder, which Win32Wrap finds. The two
 * attribute classes hand their lookups to SR the same way.
 */
using System;
using System.Runtime.InteropServices;
using System.IO;
using System.Resources;
using System.Globalization;
using System.Reflection;

namespace Microsoft.VisualStudio.DeviceConnectivity
{
	// ConManDataStore

	[Guid("1004F98F-68DC-42f0-9572-0A899E8EEF90")]
	public class ConManDataStore : IConManDataStore
	{
		/// <summary>
		/// These stay null until Load(string) assigns all four. IsLoaded and the property getters
		/// treat null as "not loaded".
		/// </summary>
		private PlatformDataStore	m_PlatformDataStore;
		private TransportDataStore	m_TransportDataStore;
		private PackageDataStore	m_PackageDataStore;
		private StartupDataStore	m_StartupDataStore;

////////////////////////////////////////////////////////////////////////////////////

		#region public methods

		public ConManDataStore()
		{
			m_PlatformDataStore = null;
			m_TransportDataStore = null;
			m_PackageDataStore = null;
			m_StartupDataStore = null;
		}

		/// <summary>
		/// Loads the stores in a fixed order: platform, transport, package, startup. If one Load
		/// throws, the stores before it are already loaded and the stores after it are not touched.
		/// </summary>
		private void Load()
		{
			if(m_PlatformDataStore == null ||
				m_TransportDataStore == null ||
				m_PackageDataStore == null ||
				m_StartupDataStore == null)
			{
				throw new StoreLoadingException("default");
			}

			m_PlatformDataStore.Load();
			m_TransportDataStore.Load();
			m_PackageDataStore.Load();
			m_StartupDataStore.Load();
		}

		/// <summary>
		/// Each call builds new store objects, so any stores from an earlier call are replaced. A
		/// null szFile concatenates as empty and gives bare names such as "_platform.xml".
		/// </summary>
		public void Load(string szFile)
		{
			// A base of "devices" gives devices_platform.xml, devices_transport.xml,
			// devices_package.xml and devices_startup.xml. The fields are assigned one at a time,
			// so if a constructor throws, the earlier fields already hold the new stores and the
			// later ones keep their old values.
			m_PlatformDataStore = new PlatformDataStore(szFile+"_platform.xml");
			m_TransportDataStore = new TransportDataStore(szFile+"_transport.xml");
			m_PackageDataStore = new PackageDataStore(szFile+"_package.xml");
			m_StartupDataStore = new StartupDataStore(szFile+"_startup.xml");

			Load();
		}
		/// <summary>
		/// Loads the stores again from the file names fixed by the last Load(string). It throws
		/// ConManDataStoreNotLoadedException if any store is still null.
		/// </summary>
		public void Reload()
		{
			if (!IsLoaded)
				throw new ConManDataStoreNotLoadedException();

			Load();
		}

		#endregion

////////////////////////////////////////////////////////////////////////////////////

		#region private properties

		private bool IsLoaded
		{
			// This is true only when all four stores exist. Because Load(string) assigns all four
			// together, in practice it means Load(string) has been called.
			get
			{
				if (	m_PlatformDataStore == null ||
					m_TransportDataStore == null ||
					m_PackageDataStore == null ||
					m_StartupDataStore == null)
					return false;

				return true;
			}
		}
		#endregion


////////////////////////////////////////////////////////////////////////////////////
		#region public methods

		public void Save()
		{
			// There is no null check here, so calling Save before Load(string) raises
			// NullReferenceException on the first store.
			m_PlatformDataStore.Save();
			m_TransportDataStore.Save();
			m_PackageDataStore.Save();
			m_StartupDataStore.Save();
		}

		#endregion

////////////////////////////////////////////////////////////////////////////////////

		#region public parameters

		internal static string AttributeName = SR.GetString(SR.AttributeName);
		/// <summary>
		/// These static names are resolved once, when the class is first initialized, through
		/// SR.GetString with the culture current at that moment. If the resource assembly could not
		/// be loaded, they hold SR's "Unable to get string" text instead of a tag name.
		/// </summary>
		internal static string AttributeReadOnly = SR.GetString(SR.AttributeReadOnly);
		internal static string AttributeProtected = SR.GetString(SR.AttributeProtected);
		/// <summary>
		/// The version attribute name is a literal, so it does not vary with the resource culture.
		/// </summary>
		internal static string AttributeVersion = "Version";

		internal static string ValueTrue = SR.GetString(SR.ValueTrue);
		internal static string ValueFalse = SR.GetString(SR.ValueFalse);

		internal static string TagProperty = SR.GetString(SR.TagProperty);
		internal static string TagDevice = SR.GetString(SR.TagDevice);
		internal static string TagTransportSettings = SR.GetString(SR.TagTransportSettings);
		internal static string TagFiles = SR.GetString(SR.TagFiles);
		internal static string TagPlatform = SR.GetString(SR.TagPlatform);
		internal static string TagPlatforms = SR.GetString(SR.TagPlatforms);
		internal static string TagPackageType = SR.GetString(SR.TagPackageType);
		internal static string TagPackage = SR.GetString(SR.TagPackage);
		internal static string TagPackages = SR.GetString(SR.TagPackages);
		internal static string TagTransport = SR.GetString(SR.TagTransport);
		internal static string TagTransports = SR.GetString(SR.TagTransports);
		internal static string TagStartup = SR.GetString(SR.TagStartup);
		internal static string TagStartups = SR.GetString(SR.TagStartups);
		internal static string TagStartupSettings = SR.GetString(SR.TagStartupSettings);
		internal static string TagTypeToArchitectureMap = SR.GetString(SR.TagTypeToArchitectureMap);
		internal static string TagFile = SR.GetString(SR.TagFile);

		#endregion

////////////////////////////////////////////////////////////////////////////////////

		#region public properties

		// Platforms
		public IPlatformContainer Platforms
		{
			get 
			{
				// Before Load(string) this returns null rather than throwing. The other three
				// container properties follow the same rule.
				if (m_PlatformDataStore == null)
					return null;

				return m_PlatformDataStore.Platforms;
			}
		}

		// Transports
		public ITransportContainer Transports
		{
			get 
			{
				if (m_TransportDataStore == null)
					return null;

				return m_TransportDataStore.Transports;
			}
		}

		// Packages
		public IPackageContainer Packages
		{
			get 
			{
				if (m_PackageDataStore == null)
					return null;

				return m_PackageDataStore.Packages;
			}
		}

		// Startups
		public IStartupContainer Startups
		{
			get
			{
				if (m_StartupDataStore == null)
					return null;

				return m_StartupDataStore.Startups;
			}
		}

		#endregion
	}

	//////////////////////////////////////////////////////////////////////////////

	#region ATTRIBUTES
	[AttributeUsage(AttributeTargets.All)]
	internal sealed class SRDescriptionAttribute : System.ComponentModel.DescriptionAttribute
	{
		/// <summary>
		/// The resource id is kept so the localized text can be looked up lazily on first read. The
		/// string constructor leaves it at 0 and marks its given text as already in place.
		/// </summary>
		private int description;
		private bool replaced = false;
		
		public SRDescriptionAttribute(string description) : base(description)
		{
			replaced = true;
		}

		/// <summary>
		/// The base text is the id in decimal, for example "2004", until Description is first read.
		/// </summary>
		public SRDescriptionAttribute(int description) : base(description.ToString())
		{
			this.description = description;
		}

		public override string Description
		{
			get
			{
				if (!replaced)
				{
				// The flag is set before the lookup, so SR is called at most once for each
				// attribute instance and later reads return the cached text. If SR.GetString
				// returns null, the description becomes null.
				replaced = true;
					DescriptionValue = SR.GetString(description); 
				}
				return base.Description;
			}
		}

	}

	[AttributeUsage(AttributeTargets.All)]
	internal sealed class SRCategoryAttribute : System.ComponentModel.CategoryAttribute 
	{
		/// <summary>
		/// The value -1 marks the string constructor. A negative id passed to the int constructor
		/// is also treated as a plain category name.
		/// </summary>
		private int category = -1;
		
		public SRCategoryAttribute(string category) : base(category) 
		{ }

		public SRCategoryAttribute(int category) : base(category.ToString()) 
		{
			this.category = category;
		}
		
		/// <summary>
		/// The framework passes in the category text set in the base constructor, which is the id
		/// as a decimal string, so it is converted back to an int here. The string constructor
		/// leaves the id at -1; its text is a category name that the framework localizes.
		/// </summary>
		protected override string GetLocalizedString(string value)
		{
			if (category < 0)
				return base.GetLocalizedString(value);
			// For id 2004 the base text is "2004". It is converted back to 2004, and SR then turns
			// it into the resource name "2004" again.
			return SR.GetString(Convert.ToInt32(value));
		}
	}
	#endregion

	/// <summary>
	/// This class provides the access to ConManDataStore.SR.dll, the localized resource
	/// assembly that contains the strings used by the data store.  It is useful to
	/// use a single resource dll so that localizing is simple, and only one dll will need to be
	/// modified to change all of the text.
	/// </summary>
	///
	internal sealed class SR
	{
		// Static members
		private static bool loading = false;
		/// <summary>
		/// This is the single lazily created instance. The loading flag stops a re-entrant
		/// GetLoader, called on the same thread while SR is still being built, from starting a
		/// second construction; other threads wait on the lock.
		/// </summary>
		private static SR loader = null;
		/// <summary>
		/// This is null when the constructor could not load the resource assembly. Every GetString
		/// call then catches the resulting NullReferenceException and returns diagnostic text.
		/// </summary>
		private ResourceManager resources;
		private static readonly string NL = Environment.NewLine;


		// These ID numbers correspond to the names of the strings in the
		// ConManDataStore.SR.dll resource.
		internal const int DataStoreException = 0;
		internal const int ReadOnlyException = 1;
		internal const int ProtectedException = 2;
		internal const int InvalidNodeWrapException = 3;
		internal const int NotFoundException = 4;
		internal const int RequiredPropertiesException = 5;
		internal const int ArgumentErrorException = 6;
		internal const int ErrorString = 7;
		internal const int MismatchArrayException = 8;
		internal const int NodeException = 9;
		internal const int PackageTypeException = 10;
		internal const int PackageException = 11;
		internal const int DeviceException = 12;
		internal const int TransportException = 13;
		internal const int ConManDataStoreNotLoadedException = 14;
		internal const int DataStoreLoadedException = 15;
		internal const int StoreLoadingException = 16;
		internal const int IncorrectAPIMatchException = 17;
		internal const int NoNameSupportException = 18;
		internal const int StartupException = 19;
		internal const int FileException = 20;
		internal const int AttributeException = 21;
		internal const int AlreadyExistsException = 22;
		internal const int PlatformException = 23;
		internal const int PropertyAlreadyExists = 24;
		internal const int PropertyNotFound = 25;
		internal const int ParallelArraysMustBeEqual = 26;
		internal const int PathAlreadyInFileContainer = 27;
		internal const int PackageTypeAlreadyExists = 28;
		internal const int PackageAlreadyExists = 29;
		/// <summary>
		/// The ids are grouped in blocks by name prefix. Exception messages start at 0, attribute
		/// names at 1000, boolean values at 1500 and tag names at 2000.
		/// </summary>
		internal const int AttributeName = 1000;
		internal const int AttributeReadOnly = 1001;
		internal const int AttributeProtected = 1002;
		internal const int ValueTrue = 1500;
		internal const int ValueFalse = 1501;
		internal const int TagProperty = 2000;
		internal const int TagDevice = 2001;
		internal const int TagTransportSettings = 2002;
		internal const int TagFiles = 2003;
		internal const int TagPlatform = 2004;
		internal const int TagPlatforms = 2005;
		internal const int TagPackageType = 2006;
		internal const int TagPackage = 2007;
		internal const int TagPackages = 2008;
		internal const int TagTransport = 2009;
		internal const int TagTransports = 2010;
		internal const int TagStartup = 2011;
		internal const int TagStartups = 2012;
		internal const int TagStartupSettings = 2013;
		internal const int TagTypeToArchitectureMap = 2015;
		internal const int TagFile = 2016;

		/// <summary>
		/// Every load failure is swallowed here, so creating SR never throws. Later lookups report
		/// the failure as returned text instead.
		/// </summary>
		private SR()
		{
			try
			{
				resources = LoadResourceMan("ConManDataStore", "ConManDataStore.SR.dll");
			}
			catch
			{
				resources = null;
			}
		}

		/// <summary>
		/// resfile is the base name of the resources inside the loaded assembly. If no localized
		/// path exists, Assembly.LoadFrom receives null and throws, and the constructor catches
		/// that.
		/// </summary>
		private static ResourceManager LoadResourceMan(String resfile, String dll)
		{
			ResourceManager manager = null;
			String path;
			Assembly assem;

			path = getAvailableLocalizedPath(dll);
			assem = Assembly.LoadFrom(path);
			manager = new ResourceManager(resfile, assem);

			return manager;
		}

		private static String getAvailableLocalizedPath(String dll)
		{
			// try the current UI language first, then the installed UI language,
			// then fall back to english

			int[] lcids = new int[] {
				CultureInfo.CurrentUICulture.LCID,
				CultureInfo.InstalledUICulture.LCID,
				1033	// english
			};

			int i;
			// The loop body is empty on purpose. The loop stops at the first language whose file
			// exists, so if only the English folder has the DLL, i ends at 2. If i reaches
			// lcids.Length, no candidate file exists.
			for (i = 0; i < lcids.Length && !isAvailableLocalizedPath(lcids[i], dll); i++);
			
			if (i < lcids.Length)
				return localizedPath(lcids[i], dll);

			return null;
		}

		private static Boolean isAvailableLocalizedPath(int lcid, String dll)
		{
			return File.Exists(localizedPath(lcid, dll));
		}

		private static String localizedPath(int lcid, String dll)
		{
			// For language 1033 the result is "<all-users app
			// data>\Microsoft\VisualStudio\7.0\1033\ConManDataStore.SR.dll". A Win32Exception from
			// the folder lookup passes through here up to SR's constructor.
			return Win32Wrap.GetAllUsersAppData()
				+ "\\Microsoft\\VisualStudio\\7.0\\"
				+ lcid + "\\" + dll;
		}

		private static SR GetLoader()
		{
			// The first check avoids taking the lock once SR is built, and the second check inside
			// the lock stops two threads from both building it. A re-entrant call made during
			// construction gets null, and GetString passes that on as a null result.
			if (loader == null)
			{
				lock(typeof(SR))
				{
					if (loader == null && !loading)
					{
						loading = true;
						try
						{
							loader = new SR();
						}
						finally
						{
							loading = false;
						}
					}
				}
			}
			return loader;
		}

		/// <summary>
		/// A call with only an id binds to GetString(int) rather than this params form, because C#
		/// prefers the overload that needs no parameter array.
		/// </summary>
		public static String GetString(int name, params Object[] args)
		{
			return SR.GetString(CultureInfo.CurrentCulture, name, args);
		}

		public static String GetString(CultureInfo culture, int name, params Object[] args)
		{
			SR sys = SR.GetLoader();
			if (sys == null)
				return null;
			try
			{
				String res = sys.resources.GetString(name.ToString(), culture);
				// The text is formatted only when arguments are given. If the resource is missing,
				// String.Format gets a null format string and throws, and the general catch below
				// turns that into text.
				if (args != null && args.Length > 0)
				{
					return String.Format(res, args);
				}
				else
				{
					return res;
				}
			}
			catch(NullReferenceException e)
			{
				// The lookup never throws to callers, so the static tag fields can initialize even
				// when resources fail to load. Instead, the returned text carries the id and the
				// error.
				return "Unable to get string: " + name.ToString() + 
					" Please place ConManDataStore.SR.dll in the search path." + NL + e.InnerException;
			}
			catch(Exception e)
			{
				return "Unable to get string: " + name.ToString() + 
					" Unexpected error in resource" + NL + e;
			}			
		}

		/// <summary>
		/// Without arguments the resource text is returned unformatted, so any braces in it are not
		/// treated as placeholders.
		/// </summary>
		public static String GetString(int name)
		{
			return SR.GetString(CultureInfo.CurrentCulture, name);
		}

		public static String GetString(CultureInfo culture, int name)
		{
			SR sys = SR.GetLoader();
			if (sys == null)
				return null;
			try
			{
				return sys.resources.GetString(name.ToString(), culture);
			}
			catch(NullReferenceException e)
			{
				return "Unable to get string: " + name.ToString() + 
					" Please place ConManDataStore.SR.dll in the search path." + NL + e.InnerException;
			}
			catch(Exception e)
			{
				return "Unable to get string: " + name.ToString() + 
					" Unexpected error in resource" + NL + e;
			}			
		}

	}

	//////////////////////////////////////////////////////////////////////////////

	internal class Win32Wrap
	{
		private const int CSIDL_APPDATA = 0x001a;
		private const int CSIDL_COMMON_APPDATA = 0x0023;
		private const int SHGFP_TYPE_CURRENT = 0;
		/// <summary>
		/// The buffer's capacity and maximum are both 1024 characters, which is larger than the
		/// path buffer SHGetFolderPath writes to.
		/// </summary>
		private const int MAX_SIZE = 1024;

		/// <summary>
		/// The window and token handles are passed as int zeros, meaning no owner window and the
		/// current user's token. The return value is an HRESULT, where 0 means success.
		/// </summary>
		[DllImport("shell32.dll",
		EntryPoint="SHGetFolderPath")]
		public static extern int SHGetFolderPath(
			int hWnd,
			int nFolder,
			int hToken,
			int dwFlags,
			System.Text.StringBuilder szRet);

		public static string GetAllUsersAppData() 
		{ 
			System.Text.StringBuilder sb = 
				new System.Text.StringBuilder(MAX_SIZE, MAX_SIZE);

			int hr = Win32Wrap.SHGetFolderPath( 
				0,
				CSIDL_COMMON_APPDATA,
				0,
				SHGFP_TYPE_CURRENT,
				sb);

			// Any non-zero result throws, including non-error success codes. For the all-users
			// folder this ends up swallowed in SR's constructor.
			if (0 != hr)
			{
				throw new System.ComponentModel.Win32Exception();
			}

			return sb.ToString(); 
		}

		/// <summary>
		/// Follows the same steps as GetAllUsersAppData but asks for the per-user application data
		/// folder.
		/// </summary>
		public static string GetCurrentUserAppData()
		{
			System.Text.StringBuilder sb = 
				new System.Text.StringBuilder(MAX_SIZE, MAX_SIZE);

			int hr = Win32Wrap.SHGetFolderPath( 
				0,
				CSIDL_APPDATA,
				0,
				SHGFP_TYPE_CURRENT,
				sb);

			if (0 != hr)
			{
				throw new System.ComponentModel.Win32Exception();
			}

			return sb.ToString(); 
		}
	}
}
