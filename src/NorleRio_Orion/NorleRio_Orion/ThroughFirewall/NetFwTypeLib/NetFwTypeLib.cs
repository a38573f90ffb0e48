using System;
using System.Collections;
using System.Runtime.InteropServices;

namespace NetFwTypeLib
{
	[TypeIdentifier("58fbcf7c-e7a9-467c-80b3-fc65e8fcca08", "NetFwTypeLib.NET_FW_ACTION_")]
	public enum NET_FW_ACTION_
	{
		NET_FW_ACTION_BLOCK = 0,
		NET_FW_ACTION_ALLOW = 1,
		NET_FW_ACTION_MAX = 2
	}
	[TypeIdentifier("58fbcf7c-e7a9-467c-80b3-fc65e8fcca08", "NetFwTypeLib.NET_FW_IP_VERSION_")]
	public enum NET_FW_IP_VERSION_
	{
		NET_FW_IP_VERSION_V4,
		NET_FW_IP_VERSION_V6,
		NET_FW_IP_VERSION_ANY,
		NET_FW_IP_VERSION_MAX
	}
	[TypeIdentifier("58fbcf7c-e7a9-467c-80b3-fc65e8fcca08", "NetFwTypeLib.NET_FW_SCOPE_")]
	public enum NET_FW_SCOPE_
	{
		NET_FW_SCOPE_ALL,
		NET_FW_SCOPE_LOCAL_SUBNET,
		NET_FW_SCOPE_CUSTOM,
		NET_FW_SCOPE_MAX
	}
	[TypeIdentifier, Guid("B5E64FFA-C2C5-444E-A301-FB5E00018050")]
	[ComImport]
	public interface INetFwAuthorizedApplication
	{
		[DispId(1)]
		string Name
		{
			[return: MarshalAs(UnmanagedType.BStr)]
			[DispId(1)]
			get;
			[param: In, MarshalAs(UnmanagedType.BStr)]
			[DispId(1)]
			set;
		}
		[DispId(2)]
		string ProcessImageFileName
		{
			[return: MarshalAs(UnmanagedType.BStr)]
			[DispId(2)]
			get;
			[param: In, MarshalAs(UnmanagedType.BStr)]
			[DispId(2)]
			set;
		}
		[DispId(3)]
		NET_FW_IP_VERSION_ IpVersion
		{
			[DispId(3)]
			get;
			[param: In]
			[DispId(3)]
			set;
		}
		[DispId(4)]
		NET_FW_SCOPE_ Scope
		{
			[DispId(4)]
			get;
			[param: In]
			[DispId(4)]
			set;
		}
		void _VtblGap1_2();
		[DispId(6)]
		bool Enabled
		{
			[DispId(6)]
			get;
			[param: In]
			[DispId(6)]
			set;
		}
	}
	[TypeIdentifier, ComImport, Guid("98325047-C671-4174-8D81-DEFCD3F03186")]
	public interface INetFwPolicy2
	{
		void _VtblGap1_11();
		[DispId(7)]
		INetFwRules Rules
		{
			[return: MarshalAs(UnmanagedType.Interface)]
			[DispId(7)]
			get;
		}
	}
	[TypeIdentifier, ComImport, Guid("174A0DDA-E9F9-449D-993B-21AB667CA456")]
	public interface INetFwProfile
	{
		void _VtblGap1_13();
		[DispId(10)]
		INetFwAuthorizedApplications AuthorizedApplications
		{
			[return: MarshalAs(UnmanagedType.Interface)]
			[DispId(10)]
			get;
		}
	}
	[TypeIdentifier, ComImport, Guid("D46D2478-9AC9-4008-9DC7-5563CE5536CC")]
	public interface INetFwPolicy
	{
		[DispId(1)]
		INetFwProfile CurrentProfile
		{
			[return: MarshalAs(UnmanagedType.Interface)]
			[DispId(1)]
			get;
		}
	}
	[TypeIdentifier, ComImport, Guid("F7898AF5-CAC4-4632-A2EC-DA06E5111AF2")]
	public interface INetFwMgr
	{
		[DispId(1)]
		INetFwPolicy LocalPolicy
		{
			[return: MarshalAs(UnmanagedType.Interface)]
			[DispId(1)]
			get;
		}
	}
	[TypeIdentifier, Guid("644EFD52-CCF9-486C-97A2-39F352570B30"), ComImport]
	public interface INetFwAuthorizedApplications : IEnumerable
	{
		[DispId(1)]
		int Count
		{
			[DispId(1)]
			get;
		}
		[DispId(2)]
		void Add([In, MarshalAs(UnmanagedType.Interface)] INetFwAuthorizedApplication app);
		[DispId(3)]
		void Remove([In, MarshalAs(UnmanagedType.BStr)] string imageFileName);
		void _VtblGap1_1();
		[DispId(-4)]
		[return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
		new IEnumerator GetEnumerator();
	}
	[TypeIdentifier, Guid("9C4C6277-5027-441E-AFAE-CA1F542DA009"), ComImport]
	public interface INetFwRules : IEnumerable
	{
		[DispId(1)]
		int Count
		{
			[DispId(1)]
			get;
		}
		[DispId(2)]
		void Add([In, MarshalAs(UnmanagedType.Interface)] INetFwRule rule);
		[DispId(3)]
		void Remove([In, MarshalAs(UnmanagedType.BStr)] string Name);
		void _VtblGap1_1();
		[DispId(-4)]
		[return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
		new IEnumerator GetEnumerator();
	}
	[TypeIdentifier, Guid("AF230D27-BABA-4E42-ACED-F524F22CFCE2"), ComImport]
	public interface INetFwRule
	{
		[DispId(1)]
		string Name
		{
			[return: MarshalAs(UnmanagedType.BStr)]
			[DispId(1)]
			get;
			[param: In, MarshalAs(UnmanagedType.BStr)]
			[DispId(1)]
			set;
		}
		[DispId(2)]
		string Description
		{
			[return: MarshalAs(UnmanagedType.BStr)]
			[DispId(2)]
			get;
			[param: In, MarshalAs(UnmanagedType.BStr)]
			[DispId(2)]
			set;
		}
		[DispId(3)]
		string ApplicationName
		{
			[return: MarshalAs(UnmanagedType.BStr)]
			[DispId(3)]
			get;
			[param: In, MarshalAs(UnmanagedType.BStr)]
			[DispId(3)]
			set;
		}
		void _VtblGap1_18();
		[DispId(13)]
		string InterfaceTypes
		{
			[return: MarshalAs(UnmanagedType.BStr)]
			[DispId(13)]
			get;
			[param: In, MarshalAs(UnmanagedType.BStr)]
			[DispId(13)]
			set;
		}
		[DispId(14)]
		bool Enabled
		{
			[DispId(14)]
			get;
			[param: In]
			[DispId(14)]
			set;
		}
		void _VtblGap2_6();
		[DispId(18)]
		NET_FW_ACTION_ Action
		{
			[DispId(18)]
			get;
			[param: In]
			[DispId(18)]
			set;
		}
	}
}
