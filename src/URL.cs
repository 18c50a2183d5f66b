/*
 * Holds the client's server endpoints as static strings, all built once in the static constructor
 * from one base address. That constructor runs on the first access to any member, so the base
 * address, including its language choice and environment override, is fixed for the rest of the
 * process. Every template keeps a literal {0} placeholder after api/, and most also begin their
 * path with a literal {token} segment.
 */
using UnityEngine;

public class URL{

	/// <summary>
	/// Base address that every other field is prefixed with; the constructor assigns it three times
	/// and only the last value is used.
	/// </summary>
	public static string ServerIP;

	// 登录
	public static string Login;

	// 登录(邮箱)
	public static string LoginByEmail;

	// 验证账号
	public static string Validate;
	
	// 获取验证码
	public static string SecurityCode;
	
	// 修改登录密码(邮箱)
	public static string EditorPasswordByEmail;

	// 修改登录密码
	public static string EditPassword;


	// 注册
	public static string Register;

	// 注册(邮箱)
	public static string RegisterByEmail;
	
	// 国家
	public static string Country;

	// 检查注册
	public static string CheckResigtration;

	// 检查注册(邮箱)
	public static string CheckResigtrationByEmail;

	// 编辑个人信息
	public static string EditUserInfo;
	
	// 编辑个人信息(邮箱)
	public static string EditUserInfoByEmail;

	// 修改手机
	public static string EditorMobile;

	// 修改邮箱
	public static string EditorEmail;

	// 修改姓名
	public static string EditorName;

	// 修改公司
	public static string EditorCompanyName;

	// 修改行业类别
	public static string EditIndCategories;
	
	// 子账号列表
	public static string SubUsers;
	
	// 添加子账号
	public static string AddSubUser;

	// 添加子账号(邮箱)
	public static string AddSubUserByEmail;
	
	// 编辑子账号
	public static string EditSubUser;
	
	// 编辑子账号(邮箱)
	public static string EditSubUserByEmail;
	
	// 删除子账号
	public static string DeleteSubUser;

	// 请求获取IAP订单(子账号)
	public static string UnifiedOrderForSubAccount;

	// 请求获取支付宝订单(子账号)
	public static string AliPayOrderForSubAccount;

	// 购买子账号
	public static string BuySubAccount;

	// 未读消息数量
	public static string UnreadMessageCount;

	// 客服消息
	public static string Messages;

	// 消息详情
	public static string Message;

	// 默认场景
	public static string DefaultScene;

	// 行业类型
	public static string IndCategories;
	
	// 保存商品
	public static string SaveProduct;
	
	// 删除商品
	public static string DeleteProducts;
	
	// 分享商品
	public static string ShareProduct;
	
	// 商品转到到我的商品
	public static string MoveToMyProduct;

	// 添加样册
	public static string AddSample;
	
	// 删除样册
	public static string DeleteSamples;

	// 分享列表
	public static string SharedList;
	
	// 获取用户信息
	public static string UserInfo;
	
	// 版本检测
	public static string CheckVersion;

	// 计算当前版本
	public static string CurVersion;
	
	// 设备注册
	public static string DeviceId;
	
	// 场景列表
	public static string Scenes;
	
	// 筛选
	public static string BuiltProducts;
	
	// 我的产品列表
	public static string MyProducts;
	
	// 样册列表
	public static string Samples;
	
	// 样册详情
	public static string SampleInfo;
	
	// 请求获取IAP订单
	public static string UnifiedOrder;
	
	// 请求获取支付宝订单
	public static string AliPayOrder;
	
	// 订单查询订单
	public static string QueryOrder;
	
	
	// 获取升级信息
	public static string Upgrade;

	// 分享场景
	public static string ShareScene;

	// 分享样册
	public static string ShareSample;

	// 上传分享场景
	public static string UploadShareScene;

	// 上传样册图片
	public static string UploadSample;

	// 上传样册
	public static string UploadPatchwork;

	// 拼接图片
	public static string PatchworkPicture;

	// 上传裁剪
	public static string UploadCropping;

	// 上传普通图片
	public static string UploadGeneral;

	// 提交反馈
	public static string AddFeedback;

	// 筛选
	public static string Filters;

	// 裁剪
	public static string Cropping;

	// 分享短信
	public static string ShareDuanXin;

	// 分享邮箱
	public static string ShareYouXiang;

	/// <summary>
	/// The runtime calls this before the first read of any field, so callers never initialise the
	/// class, and later changes to the language setting do not rebuild these strings.
	/// </summary>
	static URL () {

		// Initial default, replaced on every path by the platform branch below.
		ServerIP = "http://203.0.113.10:8693";

		// The editor and non-editor branches make the same choice: Chinese language selects one
		// host, any other language the other.
		if(Application.platform == RuntimePlatform.WindowsEditor) {
			ServerIP = Language.instance.language == LanguageType.Chinese ? "http://3dcn.server.example" : "http://3den.server.example";
		} else {
			ServerIP = Language.instance.language == LanguageType.Chinese ? "http://3dcn.server.example" : "http://3den.server.example";
		}
		// A non-null SERVER_URL environment variable wins over the language-based host; when it is
		// unset, GetEnvironmentVariable returns null and the ?? keeps the previous value.
		ServerIP = System.Environment.GetEnvironmentVariable("SERVER_URL") ?? ServerIP;

		// Paths are plain concatenation, base + /api/{0}/Controller/Action, with no trimming, so a
		// base ending in a slash yields a double slash.
		Login = ServerIP + "/api/{0}/User/PostLogin";
		LoginByEmail = ServerIP + "/api/{0}/User/PostLoginByEmail";
		CheckResigtration = ServerIP + "/api/{0}/User/PostCheckResigtration";
		CheckResigtrationByEmail = ServerIP + "/api/{0}/User/PostCheckResigtrationByEmail";
		Validate = ServerIP + "/api/{0}/User/PostValidate";
		SecurityCode = ServerIP + "/api/{0}/User/PostSecurityCode";
		EditPassword = ServerIP + "/api/{0}/User/PostEditPassword";
		EditorPasswordByEmail = ServerIP + "/api/{0}/User/PostPasswordByEmail";
		Register = ServerIP + "/api/{0}/User/PostRegister";
		RegisterByEmail = ServerIP + "/api/{0}/User/PostRegisterByEmail";
		// From here most templates put a literal {token} segment between the base and /api; braces
		// are also format syntax, so string.Format on such a template throws unless {token} is
		// replaced before {0} is filled.
		EditUserInfo = ServerIP + "/{token}/api/{0}/User/PostEditUserInfo";
		EditUserInfoByEmail = ServerIP + "/{token}/api/{0}/User/PostEditUserInfoByEmail";
		EditorMobile = ServerIP + "/{token}/api/{0}/User/PostEditMobile";
		EditorEmail = ServerIP + "/{token}/api/{0}/User/PostEditEmail";
		EditorName = ServerIP + "/{token}/api/{0}/User/PostEditName";
		EditorCompanyName = ServerIP + "/{token}/api/{0}/User/PostEditCompanyName";
		EditIndCategories = ServerIP + "/{token}/api/{0}/User/PostEditIndCategories";
		SubUsers = ServerIP + "/{token}/api/{0}/User/PostSubUsers";
		AddSubUser = ServerIP + "/{token}/api/{0}/User/PostAddSubUser";
		AddSubUserByEmail = ServerIP + "/{token}/api/{0}/User/PostAddSubUserByEmail";
		EditSubUser = ServerIP + "/{token}/api/{0}/User/PostEditSubUser";
		EditSubUserByEmail = ServerIP + "/{token}/api/{0}/User/PostEditSubUserByEmail";
		DeleteSubUser = ServerIP + "/{token}/api/{0}/User/PostDeleteSubUser";
		// The Pay endpoints here and below use action names without the Post prefix that the other
		// controllers' paths carry.
		UnifiedOrderForSubAccount = ServerIP + "/{token}/api/{0}/Pay/UnifiedOrderForSubAccount";
		AliPayOrderForSubAccount = ServerIP + "/{token}/api/{0}/Pay/AliPayOrderForSubAccount";
		BuySubAccount = ServerIP + "/{token}/api/{0}/User/PostBuySubAccount";
		UnreadMessageCount = ServerIP + "/{token}/api/{0}/Message/PostUnreadMessageCount";
		Messages = ServerIP + "/{token}/api/{0}/Message/PostMessages";
		Message = ServerIP + "/{token}/api/{0}/Message/PostMessage";
		DefaultScene = ServerIP + "/{token}/api/{0}/Scene/PostDefaultScene";
		// IndCategories has no {token} segment even though its neighbours do.
		IndCategories = ServerIP + "/api/{0}/User/PostIndCategories";
		SaveProduct = ServerIP + "/{token}/api/{0}/Product/PostSaveProduct";
		DeleteProducts = ServerIP + "/{token}/api/{0}/Product/PostDeleteProducts";
		ShareProduct = ServerIP + "/{token}/api/{0}/Product/PostShareProduct";
		MoveToMyProduct = ServerIP + "/{token}/api/{0}/Product/PostMoveToMyProduct";
		AddSample = ServerIP + "/{token}/api/{0}/Sample/PostAddSample";
		DeleteSamples = ServerIP + "/{token}/api/{0}/Sample/PostDeleteSamples";
		UserInfo = ServerIP + "/{token}/api/{0}/User/PostUserInfo";
		// The version, device-id and country endpoints also omit {token}.
		CheckVersion = ServerIP + "/api/{0}/Version/PostCheckVersion";
		DeviceId = ServerIP + "/api/{0}/User/PostDeviceId";
		CurVersion = ServerIP + "/api/{0}/Version/PostCurVersion";
		Scenes = ServerIP + "/{token}/api/{0}/Scene/PostScenes";
		BuiltProducts = ServerIP + "/{token}/api/{0}/Product/PostBuiltProducts";
		MyProducts = ServerIP + "/{token}/api/{0}/Product/PostMyProducts";
		Samples = ServerIP + "/{token}/api/{0}/Sample/PostSamples";
		SampleInfo = ServerIP + "/{token}/api/{0}/Sample/PostSampleInfo";
		SharedList = ServerIP + "/{token}/api/{0}/Sample/PostSharedList";
		UnifiedOrder = ServerIP + "/{token}/api/{0}/Pay/UnifiedOrder";
		AliPayOrder = ServerIP + "/{token}/api/{0}/Pay/AliPayOrder";
		QueryOrder = ServerIP + "/{token}/api/{0}/Pay/QueryOrder";
		Upgrade = ServerIP + "/{token}/api/{0}/User/PostUpgrade";
		Country = ServerIP + "/api/{0}/Region/PostCountry";

		// The sharing, upload, picture, feedback and messaging endpoints from here on all use
		// {token}.
		ShareScene = ServerIP + "/{token}/api/{0}/Scene/PostShareScene";
		UploadShareScene = ServerIP + "/{token}/api/{0}/Scene/PostUploadShareScene";
		UploadSample = ServerIP + "/{token}/api/{0}/Sample/PostUploadSample";
		PatchworkPicture = ServerIP + "/{token}/api/{0}/Picture/PostPatchworkPicture";
		UploadPatchwork = ServerIP + "/{token}/api/{0}/Picture/PostUploadPatchwork";
		UploadCropping = ServerIP + "/{token}/api/{0}/Picture/PostUploadCropping";
		UploadGeneral = ServerIP + "/{token}/api/{0}/Picture/PostUploadGeneral";
		AddFeedback = ServerIP + "/{token}/api/{0}/Feedback/PostAddFeedback";
		Filters = ServerIP + "/{token}/api/{0}/Product/PostFilters";
		Cropping = ServerIP + "/{token}/api/{0}/Picture/PostCropping";
		// For these two fields the server action is named by the path segment, which differs from
		// the field name.
		ShareDuanXin = ServerIP + "/{token}/api/{0}/Message/PostSendShortMessage";
		ShareYouXiang = ServerIP + "/{token}/api/{0}/Message/PostSendEmail";
		ShareSample = ServerIP + "/{token}/api/{0}/Sample/PostShareSample";
	}
}
