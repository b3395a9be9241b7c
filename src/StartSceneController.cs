using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// 开始场景的状态机控制器
/// </summary>
public class StartSceneController : StateMachine 	// 总体控制开始界面 属于切换游戏场景的控制器类
{
	//脚本、参数及组件
	#region
	//语言设定参数
	public StartUILanguage UILanguage;		// 开始界面语言设定脚本
	public FadeOut fadeOut;					// 过场动画脚本

	//面板参数
	public RectTransform firstMenu;			// 最外层菜单面板 包含“开始游戏”“继续游戏”
	/// <summary>
	/// The settings panel that replaces the top-level menu and holds the settings and exit entries.
	/// </summary>
	public RectTransform secondMenu;		// 设定菜单面板 取消顶层菜单面板 包含“设定”“退出”
	public RectTransform continueMenu;		// 最外层菜单面板 包含“继续游戏”

	public RectTransform languageMenu;		// 语言设定菜单面板
	public RectTransform videoMenu;			// 视频设定菜单面板
	public RectTransform soundMenu;			// 声音设定菜单面板
	public RectTransform battleOptionMenu;	// 战斗设定菜单面板
	public RectTransform selectMenu;
	public RectTransform talkUI;			//对话返回确认面板
	public RectTransform developerUI;		//开发者菜单面板

	/// <summary>
	/// The resolution confirmation dialog and the plain message dialog share the talk panel and its
	/// buttons declared below.
	/// </summary>
	public GameObject resolutionTalk; // 分辨率对话窗口
	public GameObject normalTalk;     // 一般对话窗口

	/// <summary>
	/// Shows how long the resolution dialog stays open before it closes by itself.
	/// </summary>
	public Text resolutionTime;     // 还剩多少时间窗口停留
	public Text resolutionText;     // 分辨率文本
	public Text normalText;     // 一般文本

	public Button talkOkButton;     // 确认窗口的确认按钮
	public Button talkCancelButton; // 确认窗口的取消按钮
	public Button talkCheckButton;	// 确认窗口的确认按钮（用于无按钮界面）

	public GameObject talkOkBack;     // 确认窗口的确认背景板
	public GameObject talkCancelBack; // 确认窗口的取消背景板
	public GameObject talkCheckBack;  // 确认窗口的确认背景板（用于无按钮界面）

	public GameObject logo;
	public GameObject logoEN;

	public RectTransform demoUI;		//演示菜单面板
	public Text demoText;     			// 演示文本
	public Text demoCheckText;        	// 演示确认文本
	public Button demoCheckButton;     	// 演示确认窗口的确认按钮

	//界面控制器


	public VideoSettingController videoSetting;		// 视频设定界面的脚本
	public AudioSettingController audioSetting;		// 声音设定界面的脚本
	public BattleOptionUI battleOption;				// 战斗设定界面的脚本
	public LanguageSetting languageSetting;			// 语言设定界面的脚本
	public SelectFactionController selectCtrl;
	public SaveLoadUIController loadCtrl;

	//界面切换按钮
	public Button startButton;		// “开始游戏”按钮
	public Button continueButton;	// “继续游戏”按钮
	public Button collectButton;	// “收藏品”
	public Button demoButton;		// “演示游戏”
	public Button settingButton;	// “设定”按钮		
	public Button exitButton;		// “退出”按钮				

	public Button languageButton;		// “语言”按钮
	public Button videoButton;		// “视频”按钮
	public Button audioButton;		// “声音”按钮
	public Button battleOptionButton;		// “战斗设定”按钮
	public Button developerButton;			// 开发者菜单

	public Button backButton;			// “返回”按钮
	public Button developCloseButton;	// 开发者菜单内的“返回”按钮

	//过场与标志
	public GameObject fadeIn;		//黑色背景
	public RectTransform gameLogo; //游戏LOGO
	#endregion

	/// <summary>
	/// 状态机初始化
	/// </summary>
	private void Start()
	{
		// 状态机初始化
		ChangeState<StartInitState> ();
	}

	public void CheckLogo(){
		// Only the exact value "CN" shows the Chinese logo; every other language setting,
		// including an unset or differently cased one, falls through to the English logo.
		if (Controller.languageSelect == "CN"){
			logo.SetActive(true);
			logoEN.SetActive(false);
		}else{
			logo.SetActive(false);
			logoEN.SetActive(true);
		}
	}

	//转场 画面
	public Vector3 middleMenuTransformLeft = new Vector3(-480, 0, 0);
	public Vector3 middleMenuTransformCenter = new Vector3(0, 0, 0);
	public Vector3 middleMenuTransformRight = new Vector3(480, 0, 0);

	public Vector3 bigMenuTransformCenter = new Vector3(0, 0, 0);
	public Vector3 bigMenuTransformRight = new Vector3(960, 0, 0);



}
