#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Logon {

  /// <summary>Holder for reflection information generated from logon.proto</summary>
  public static class LogonReflection {
    #region Descriptor
    /// <summary>File descriptor for logon.proto</summary>
    public static pbr::FileDescriptor Descriptor {
      // No work happens here, because the static constructor always finishes before the first read
      // of this property.
      get { return descriptor; }
    }
    /// <summary>
    /// The static constructor is the only code shown that assigns this field.
    /// </summary>
    private static pbr::FileDescriptor descriptor;

    /// <summary>
    /// The CLR runs this once, before the first access to the class. If decoding or building
    /// throws, every later access to LogonReflection fails with TypeInitializationException.
    /// </summary>
    static LogonReflection() {
      // The pieces are joined into one Base64 text and then decoded, so the split is only for line
      // length. Changing any character alters the descriptor bytes, and an invalid character makes
      // FromBase64String throw FormatException.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "Cgtsb2dvbi5wcm90bxIFbG9nb24iqwEKDENsaWVudEFjdGl2ZRILCgNkaWQY",
            "ASABKAkSDwoHbWFjV2lmaRgCIAEoCRIUCgxtYWNCbHVldG9vdGgYAyABKAkS",
            "EwoLbWFjRXRoZXJuZXQYBCABKAkSDAoEZGVzYxgFIAEoCRIKCgJvcxgGIAEo",
            "CRISCgphcHBWZXJzaW9uGAcgASgJEhIKCmFwcENoYW5uZWwYCCABKAkSEAoI",
            "Z2FtZU5hbWUYCSABKAkiVwoPV2ViQ2xpZW50QWN0aXZlEgoKAm9zGAEgASgJ",
            "EhIKCmFwcFZlcnNpb24YAiABKAkSEgoKYXBwQ2hhbm5lbBgDIAEoCRIQCghn",
            "YW1lTmFtZRgEIAEoCSJsChRDbGllbnRBY3RpdmVSZXNwb25zZRIOCgZyZXN1",
            "bHQYASABKAUSDQoFZXJyb3IYAiABKAkSCwoDY2lkGAMgASgJEhUKDXFyQ29k",
            "ZUFkZHJlc3MYBCABKAkSEQoJdXBkYXRlVXJsGAUgASgJIiIKE1dlaXhpblFS",
            "Q29kZVJlcXVlc3QSCwoDY2lkGAEgASgJIkgKFFdlaXhpblFSQ29kZVJlc3Bv",
            "bnNlEg4KBnJlc3VsdBgBIAEoBRINCgVlcnJvchgCIAEoCRIRCglxckNvZGVV",
            "cmwYAyABKAkiFwoVUm9sZVJhbmRvbU5hbWVSZXF1c2V0IiYKFlJvbGVSYW5k",
            "b21OYW1lUmVzcG9uc2USDAoEbmFtZRgBIAEoCSJBChFDcmVhdGVSb2xlUmVx",
            "dWVzdBILCgNjaWQYASABKAkSDAoEbmFtZRgCIAEoCRIRCgloZWFkSW1hZ2UY",
            "AyABKAkicAoSQ3JlYXRlUm9sZVJlc3BvbnNlEg4KBnJlc3VsdBgBIAEoBRIN",
            "CgV0b2tlbhgCIAEoCRILCgN1aWQYAyABKAkSDAoEbmljaxgEIAEoCRIOCgZo",
            "YWxsSXAYBSABKAkSEAoIaGFsbFBvcnQYBiABKAUiMgoVUmVnaXN0ZXJCeU5h",
            "bWVSZXF1ZXN0EgwKBG5hbWUYASABKAkSCwoDcHdkGAIgASgJIi8KEkxvZ2lu",
            "QnlOYW1lUmVxdWVzdBIMCgRuYW1lGAEgASgJEgsKA3B3ZBgCIAEoCSI3CgxM",
            "b2dpblJlcXVlc3QSCwoDY2lkGAEgASgJEgsKA3B3ZBgCIAEoCRINCgV0b2tl",
            "bhgDIAEoCSJ7Cg1Mb2dpblJlc3BvbnNlEg4KBnJlc3VsdBgBIAEoBRILCgN1",
            "aWQYAiABKAkSDAoEbmljaxgDIAEoCRIOCgZhdmF0YXIYBCABKAkSDQoFdG9r",
            "ZW4YBSABKAkSDgoGaGFsbElwGAYgASgJEhAKCGhhbGxQb3J0GAcgASgFYgZw",
            "cm90bzM="));
      // The empty array means no other proto files are imported, and the outer null means there
      // are no top-level enums. The entries are matched to the descriptor's messages by position,
      // so their order and property names must follow the descriptor. RoleRandomNameRequset passes
      // null names because it has no fields. The trailing nulls on each entry stand for no oneofs,
      // nested enums or nested messages.
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { },
          new pbr::GeneratedClrTypeInfo(null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::Logon.ClientActive), global::Logon.ClientActive.Parser, new[]{ "Did", "MacWifi", "MacBluetooth", "MacEthernet", "Desc", "Os", "AppVersion", "AppChannel", "GameName" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Logon.WebClientActive), global::Logon.WebClientActive.Parser, new[]{ "Os", "AppVersion", "AppChannel", "GameName" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Logon.ClientActiveResponse), global::Logon.ClientActiveResponse.Parser, new[]{ "Result", "Error", "Cid", "QrCodeAddress", "UpdateUrl" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Logon.WeixinQRCodeRequest), global::Logon.WeixinQRCodeRequest.Parser, new[]{ "Cid" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Logon.WeixinQRCodeResponse), global::Logon.WeixinQRCodeResponse.Parser, new[]{ "Result", "Error", "QrCodeUrl" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Logon.RoleRandomNameRequset), global::Logon.RoleRandomNameRequset.Parser, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Logon.RoleRandomNameResponse), global::Logon.RoleRandomNameResponse.Parser, new[]{ "Name" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Logon.CreateRoleRequest), global::Logon.CreateRoleRequest.Parser, new[]{ "Cid", "Name", "HeadImage" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Logon.CreateRoleResponse), global::Logon.CreateRoleResponse.Parser, new[]{ "Result", "Token", "Uid", "Nick", "HallIp", "HallPort" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Logon.RegisterByNameRequest), global::Logon.RegisterByNameRequest.Parser, new[]{ "Name", "Pwd" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Logon.LoginByNameRequest), global::Logon.LoginByNameRequest.Parser, new[]{ "Name", "Pwd" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Logon.LoginRequest), global::Logon.LoginRequest.Parser, new[]{ "Cid", "Pwd", "Token" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Logon.LoginResponse), global::Logon.LoginResponse.Parser, new[]{ "Result", "Uid", "Nick", "Avatar", "Token", "HallIp", "HallPort" }, null, null, null)
          }));
    }
    #endregion

  }
}

#endregion Designer generated code
