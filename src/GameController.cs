using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameController : Singleton<GameController>
{

    public List<GameObject> Dans;//danh sách danh đạn
    public bool QuaMan;//kiểm tra qua màn mới
    public Text MapView;//hiển thị tên status level [ TextView ]
    public Text ScoreView;//hiển thị socre [ TextView ]
    public Text CoinView;//hiển thị coin [ TextView ]
    public Text LiveView;//hiển thị lives [ TextView ]

    public int Score;//điểm
    public int Coin;//coin
    public int Life;//mạng
    public GameBoard GameBoard;//bàn chơi
    public GameObject PageLevel;//trang chọn level
    public InputField LevelInput;//field nơi nhập level chọn level

    public Player Player;//nhân vật
    public int CurLevel;//level hiện tại
    public int CurState;//status hiện tại
    public bool ChuiVao;//viết = true nếu dang trong đường ống
    public bool ChuiRa;//viết = true nếu dang trong đường ống
    public string MapVao;//map đầu vào của ống
    public string MapRa;//map tiếp theo của ống
    public GameObject Control;//panel nút điều khiển
    public GameObject HomePage;//panel màn hình ngoài menu chính
    public GameObject Pause;//panel pause
    private Transform _camTrans;//Tham chiếu camera
    private Vector3 _camPos;//Toa do camera
    private Vector3 _camOldPos;//Toa do camera
    private float _camWidth;//Chiều rộng camera
    private float _lengthMove;//Khoảng cách di chuyển
    private float _oldX;//Toạ độ trước đó
    public float MaxLeng;//Khoảng cách giới hạn map
    public static bool IsTroll;//Có phải map troll
    public int NumMapTroll;//Số map troll
    public GameObject SelectLevelTrollPage;//Panel chọn lv troll
    public GameObject SelectStatePage;//Panel chọn state
    public GameObject PopupReset;//panel popup reset

    public List<TrollItem> TrolsItem;
    public Sprite TrollOn;
    public Sprite TrollOff;

    public GameObject AutoSaveAnimation;//animation khi autosaving


    private void Start()
    {
        _camTrans = Camera.main.transform;//Lấy transform camera
        _camPos = _camTrans.position;//lấy vị trí camera
        _camWidth = Camera.main.orthographicSize * Camera.main.aspect;//tính chiều rộng
        Pause.SetActive(false);
        NumMapTroll = TrolsItem.Count;//Số lượng map troll
    }
	
	// Update is called once per frame
	private void Update ()
	{
	    if (!Player.isWin && ! Player.DangChuiDong)
	    {
	        CameraFollow();
	    }

	    if (Input.GetKeyDown(KeyCode.N))
	    {
	        CreateNewLevel();
	    }
        if (Input.GetKeyDown(KeyCode.Escape) && ! HomePage.activeInHierarchy)
        {
            ButtonPause();
        }
	}

    /// <summary>
    /// tạo màn chơi mới
    /// </summary>
    public void CreateNewLevel()
    {
        if (!IsTroll)
        {
            AutoSaveAnimation.SetActive(true);
            SaveGame();
        }
        Player.isPlaying = true;
        ManagerAds.hideBanner(true);
        Singleton<GameData>.Instance.MonsterMay.Clear();//danh sách quái mây
       
        //kiểm tra và xác lập các giá trị điểm số
        SetCoin();
        SetLife();
        SetScore();

        Player._rigd.gravityScale = 3;
	    Infor.Instance.gameObject.SetActive(false);
	    Player.DangChuiDong = false;//set bắt đầu nv chạy người souc thường
	    Player.BatTu = false ;
	    Player.isWin = false;
	    Player.Protect.SetActive(false);
	    TimeCountDown.Instance.StartCountDown();//khỏi động lại time
        ActiveControl(true);//kích hoạt nút điều khiển
	    Player.gameObject.SetActive(true);
	    Player.OngChui = null;//set không trong đường ống
	    Singleton<GameData>.Instance.Finish.gameObject.SetActive(false);//làm chỗ chắn biến mất
	    Singleton<GameData>.Instance.Key.gameObject.SetActive(false);//làm chỗ chắn biến mất
	    Singleton<GameData>.Instance.Boss.gameObject.SetActive(false);//làm chỗ chắn biến mất
	    Singleton<GameData>.Instance.May.gameObject.SetActive(false);//làm mây biến mất


        Singleton<GameData>.Instance.LoadTiles(CurState);
        Singleton<GameData>.Instance.LoadLevel(CurState , CurLevel);//tải màn mới
        _camTrans.position = new Vector3(0, 0, _camTrans.position.z);//di chuyển camera về vị trí ban đầu
        _lengthMove = 0;
        _oldX = 0;
        _camPos = _camTrans.position;
        if (ChuiRa && Singleton<GameData>.Instance.OngRas.Count > 0)//nếu mà có ống ra ,ống đi kèm
        {
            //di chuyển người chơi đến
            Player.transform.position = Singleton<GameData>.Instance.OngRas[0].transform.position;
            ChuiRa = false;
        }
        ChuiVao = false;
        if (!QuaMan)
        {
	        Player.IsChild = true;//set bình thường
	        Player.CanAttack = false;
        }
        QuaMan = false;

        if (Player.IsChild){
            Player.SetChild();//set lại là nhân vật nhỏ
        }
        else{
            Player.SetBig();//set lại nhân vật to
        }
	     SetMap();//Xác lập map

    }


    public void TrollLevelClick(int level)
    {
        if (level <= NumMapTroll && TrolsItem[level - 1].Open == 1)
        {
            GameBoard.gameObject.SetActive(false);
            HomePage.SetActive(false);
            SelectLevelTrollPage.SetActive(false);
            Life = PlayerPrefs.GetInt("TrollLive" + level, 3);
            CreateTrollLevel(level);
        }
        
    }
    public void CreateTrollLevel(int level)
    {
        Player.isPlaying = true;
        CurState = 100;
        CurLevel = level;
        ManagerAds.hideBanner(true);
        Singleton<GameData>.Instance.MonsterMay.Clear();//danh sách quái mây

        //kiểm tra và xác lập các giá trị điểm số
        SetCoin();
        SetLife();
        SetScore();

        Player._rigd.gravityScale = 3;
        Infor.Instance.gameObject.SetActive(false);
        Player.DangChuiDong = false;//set bắt đầu nv chạy người souc thường
        Player.BatTu = false;
        Player.isWin = false;
        Player.Protect.SetActive(false);
        TimeCountDown.Instance.StartCountDown();//khỏi động lại time
        ActiveControl(true);//kích hoạt nút điều khiển
        Player.gameObject.SetActive(true);
        Player.OngChui = null;//set không trong đường ống
        Singleton<GameData>.Instance.Finish.gameObject.SetActive(false);//làm chỗ chắn biến mất
        Singleton<GameData>.Instance.Key.gameObject.SetActive(false);//làm chỗ chắn biến mất
        Singleton<GameData>.Instance.Boss.gameObject.SetActive(false);//làm chỗ chắn biến mất
        Singleton<GameData>.Instance.May.gameObject.SetActive(false);//làm mây biến mất


        Singleton<GameData>.Instance.LoadTiles(CurState);
        Singleton<GameData>.Instance.LoadLevel(CurState, CurLevel);//tải màn mới
        _camTrans.position = new Vector3(0, 0, _camTrans.position.z);//di chuyển camera về vị Trí ban đầu
        _lengthMove = 0;
        _oldX = 0;
        _camPos = _camTrans.position;
        if (ChuiRa && Singleton<GameData>.Instance.OngRas.Count > 0)//nếu mà có ống ra ,ống đi kèm
        {
            //di chuyển người chơi đến
            Player.transform.position = Singleton<GameData>.Instance.OngRas[0].transform.position;
            ChuiRa = false;
        }
        ChuiVao = false;
        if (!QuaMan)
        {
            Player.IsChild = true;//set bình thường
            Player.CanAttack = false;
        }
        QuaMan = false;

        if (Player.IsChild)
        {
            Player.SetChild();//set lại là nhân vật nhỏ
        }
        else
        {
            Player.SetBig();//set lại nhân vật to
        }
        SetMap();//Xác lập map

    }

    /// <summary>
    /// Hàm di chuyển máy ảnh
    /// </summary>
    public void CameraFollow()
    {
        Vector3 t = new Vector2(Time.deltaTime, Time.deltaTime);
        if (Player.Trans.position.x > _lengthMove)
        {
            if (Player.Trans.position.x < MaxLeng)
            {
                _camPos.x = Player.Trans.position.x;
            }
        }
        _camTrans.position = Vector3.SmoothDamp(_camTrans.position, _camPos, ref t, 0.005f);//di chuyển máy ảnh đến vị trí
        float numberMove = Player.Trans.position.x - _oldX;
        if (numberMove > 0)
        {
            _lengthMove += numberMove;
            _oldX = Player.Trans.position.x;
        }
        Singleton<GameData>.Instance.bg1.material.mainTextureOffset += new Vector2((_camTrans.position.x - _camOldPos.x) * 0.01f, 0);//hiệu ứng di chuyển nền
        Singleton<GameData>.Instance.bg2.material.mainTextureOffset += new Vector2((_camTrans.position.x - _camOldPos.x) * 0.02f, 0);//hiệu ứng di chuyển nền
        _camOldPos = _camTrans.position;
    }

    /// <summary>
    /// Kiểm tra có thể di chuyển sang trái ko
    /// </summary>
    /// <returns></returns>
    public bool CheckCanMoveLeft()
    {
        return Player.Trans.position.x > (_camTrans.position.x - _camWidth) + 1;
    }

  


    /// <summary>
    /// CHọn level bằng cách nhập tên level [optional function]
    /// </summary>
    public void ButtonGoClick()
    {
        SoundController.Instance.PlaySound(SoundTypes.Click);
        Time.timeScale = 1;
        string mapText = LevelInput.text;
        if (mapText.Length < 2 || !char.IsDigit(mapText[0]) || !char.IsDigit(mapText[1]))
        {
            return;
        }
        CurLevel = Convert.ToInt32(mapText[1].ToString());
        CurState = Convert.ToInt32(mapText[0].ToString());
        CreateNewLevel();
        PageLevel.SetActive(false);
    }

    #region Player lives system
    /// <summary>
    /// Chỉ số mạng sống người chơi
    /// </summary>
    /// <param name="life"></param>
    public void PlayerLive(int life)
    {
        Life += life;
    }

    /// <summary>
    /// lấy mạng sống người chơi
    /// </summary>
    public int PlayerLive()
    {
        return Life;
    }

    //Lưu mạng sống người chơi map troll
    public void SaveTrollLive()
    {
        PlayerPrefs.SetInt("TrollLive" + CurLevel,PlayerPrefs.GetInt("TrollLive" + CurLevel, 3)-1);
    }
    #endregion

    /// <summary>
    /// qua màn mới
    /// </summary>
    public void SetNext()
    {
        CurLevel++;
        if (CurLevel > 4)
        {
            CurLevel = 1;
            CurState++;
            if (CurState > 8)
            {
                CurState = 1;
            }
        }

	    if (CurLevel == 2 && CurState == 2){
	        CurLevel = 3;
	    }
	    else if (CurLevel == 2 && CurState == 7){
	        CurLevel = 3;
	    }
	}

    public void SetNextTroll()
    {

        if (CurLevel < 5){
            CurLevel++;
        }
        else{
            CurLevel = 1;
        }
    }
    /// <summary>
    /// kích hoat điều khiển
    /// </summary>
    /// <param name="check"></param>
    public void ActiveControl(bool check)
    {
        foreach (Transform o in Control.transform)
        {
            o.GetComponent<ETCButton>().activated = check;
        }
    }


    /// <summary>
    /// BUTTON nhấn bắt đầu
    /// </summary>
    public void ButtonStart()
    {
        SelectStatePage.SetActive(true);
        
    }
    public void ButtonStartClassic()
    {
        PlayerPrefs.SetInt("IsFirstPlay", 1);
        LoadInforViewGameScene();
        SelectStatePage.SetActive(false);
        IsTroll = false;
        SoundController.Instance.PlaySound(SoundTypes.Click);
        HomePage.SetActive(false);
        GameBoard.SetComplete(false); 
    }
    public void LoadInforViewGameScene()
    {
        if (PlayerPrefs.GetInt("IsFirstPlay") == 1)
        {
            PlayerPrefs.SetInt("IsFirstPlay", 0);
            print("Load infor");
            Score = PlayerPrefs.GetInt("CScore", 0);
            Coin = PlayerPrefs.GetInt("CCoin", 0);
            Life = PlayerPrefs.GetInt("CLife", 3);
            CurLevel = PlayerPrefs.GetInt("CLevel", 1);
            CurState = PlayerPrefs.GetInt("CState", 1);
            print("CurrentLevel = "+ CurLevel+ " CurrentState = "+ CurState);
        }
    }
    


    /// <summary>
    /// button reset
    /// </summary>
    public void ButtonReset()
    {
        PopupReset.SetActive(true);
    }
    public void ButtonResetYesClick()
    {
        PlayerPrefs.SetInt("IsFirstPlay", 1);
        PopupReset.SetActive(false);
        Reset();
        GameBoard.ButtonPlay();
    }

    public void Reset()
    {
        print("Reset");
        PlayerPrefs.SetInt("CScore", 0);
        PlayerPrefs.SetInt("CCoin", 0);
        PlayerPrefs.SetInt("CLife", 3);
        PlayerPrefs.SetInt("CState", 1);
        PlayerPrefs.SetInt("CLevel", 1);
    }
    public void ButtonResetNoClick()
    {
        PopupReset.SetActive(false);
    }

    /// <summary>
    /// Lưu game sử dụng PlpPrefs
    /// Lưu điểm : Score,Coin,Life
    /// Lưu vị trí: CurState,CLevel
    /// </summary>
    public void SaveGame()
    {
        PlayerPrefs.SetInt("CScore", Score);
        PlayerPrefs.SetInt("CCoin", Coin);
        PlayerPrefs.SetInt("CLife", Life);
        PlayerPrefs.SetInt("CState", CurState);
        PlayerPrefs.SetInt("CLevel", CurLevel);

    }

    /// <summary>
    /// Nhấn button bắt đầu map troll
    /// </summary>
    public void ButtonStartTroll()
    {
        ReadTrollMap();
        Score = 0;
        Coin = 0;
        Life = PlayerPrefs.GetInt("TrollLive" + CurLevel, 3);
        SelectStatePage.SetActive(false);
        IsTroll = true;
        SoundController.Instance.PlaySound(SoundTypes.Click);
        SelectLevelTrollPage.SetActive(true);
    }
    public void ButtonQuitSeleteState()
    {
        SelectStatePage.SetActive(false);


    }

    public void ButtonQuitSelectLevelTroll()
    {
        SelectLevelTrollPage.SetActive(false);
        SelectStatePage.SetActive(true);
    }

    /// <summary>
    /// Pause game
    /// </summary>
    public void ButtonPause()
    {
	    if (Infor.Instance.gameObject.activeInHierarchy || Player.isWin || Player.DangChuiDong){
	        return;
	    }
		
        SoundController.Instance.PlaySound(SoundTypes.Pause);
        Time.timeScale = 0;
        Pause.SetActive(true);
        ManagerAds.managerAds.ShowAdmobFull();
        
    }

    /// <summary>
    /// Hàm qua map mới Z-?-? (classic)
    /// </summary>
    public void NextState()
    {
        QuaMan = true;
        ActiveControl(false);//vô hiệu hoá button điều khiển
        Infor.Instance.Log(CurState >= 8);//show thông tin ó cuối game nếu đã qua tới state 8
    }

    /// <summary>
    /// Set qua map mới khi chạm vào trụ cuối màn hình (classic)
    /// </summary>
    public void ViewNextState()
    {
        CurState++;
        if (CurState > 8){
            Infor.Instance.ShowMenu();//quay lại menu chính nếu state > 8
        }
	    else{
	        CurLevel = 1;
	        CreateNewLevel();//tạo map mới
	    }
    }

    /// <summary>
    /// Set điểm sô
    /// </summary>
    public void SetScore()
    {
        if (Score >= 15000)
        {
            Life++;
            SetLife();
            Score = Score - 15000;
        }
        ScoreView.text = Score.ToString();
    }

    /// <summary>
    /// Set mạng sống
    /// </summary>
    public void SetLife()
    {
        LiveView.text = Life.ToString();
    }

    /// <summary>
    /// Set coin
    /// </summary>
    public void SetCoin()
    {
        if (Coin >= 100)
        {
            Coin -= 100;
            Life++;
            SaveLife();
            SetLife();
        }
        CoinView.text = Coin.ToString();
    }

    /// <summary>
    /// Set levelview
    /// </summary>
    public void SetMap()
    {
        MapView.text = (CurState == 100 ? "T" : CurState.ToString()) + "-" + CurLevel;
    }

    /// <summary>
    /// Người chơi nhặt tiền
    /// </summary>
    public void PlayerHitCoin()
    {
        Coin++;
        SetCoin();
        SoundController.Instance.PlaySound(SoundTypes.HitCoin);
        
    }

    /// <summary>
    /// Kiem tra map troll
    /// </summary>
    public bool CheckMapTroll()
    {
	    if (CurState != 2 || CurLevel != 2){
	        if (CurState == 7){}
	    }
	    return false;
	}

    /// <summary>
    /// Thoát khỏi ứng dụng
    /// </summary>
    public void ButtonQuitGameClick()
    {
        Application.Quit();
    }

    /// <summary>
    /// lưu mạng sống người chơi vào playprefs
    /// </summary>
    public void SaveLife()
    {
        print("luu mang = "+Life);
        PlayerPrefs.SetInt("CLife",Life);
    }

    public void SaveTrollMap()
    {
        List<int> m = new List<int>();
        for (int i = 0; i < NumMapTroll; i++)
        {
            m.Add(TrolsItem[i].Open);
        }
        ReadWriteFile.Save(m, "TrollMap");
    }

    public void ReadTrollMap()
    {
        List<int> levels = ReadWriteFile.Read<List<int>>("TrollMap");
        if (levels == null)
        {
            levels = new List<int>{1,0,0,0,0};
            ReadWriteFile.Save(levels, "TrollMap");
        }
        for (int i = 0; i < NumMapTroll; i++)
        {
            TrolsItem[i].Open = levels[i];
            if (levels[i] == 1)
            {
                TrolsItem[i].GetComponent<Image>().sprite = TrollOn;
            }
            else
            {
                TrolsItem[i].GetComponent<Image>().sprite = TrollOff;
            }
        }
    }

    public void CheckSaveTrollMap()
    {
        if (IsTroll && CurLevel < NumMapTroll)
        {
            TrolsItem[CurLevel].Open = 1;
            SaveTrollMap();
        }
    }

    public void SelectStateBack()
    {
        SelectStatePage.SetActive(false);
    }
}
