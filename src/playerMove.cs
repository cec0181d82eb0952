/*
 * Runs the player in the run scene. Start spawns enemies, walls and apples using counts taken from
 * dataSave. Update turns swipes or axis keys into a one-axis direction stored in x and y, handles
 * dashes that spend energy, regenerates energy and refreshes the on-screen text. FixedUpdate
 * applies the resulting velocity. Touching an apple scores a point and respawns an apple; touching
 * an enemy ends the game, saves the result and picks a note.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class playerMove : MonoBehaviour
{
    public int speed = 80;
    public int jump = 8;
    Vector2 movement;
    Rigidbody2D rigidbodyComponent;
    float x = 0;
    float y = 0;
    Vector2 startTouch = new Vector2();
    public float touchDist = 10f;
    public float rayDist = 2f;
    public GameObject Energy;
    public int energyNum = 4;
    float EnergyAddTime = 0f;
    float spendTime = 0f;
    int score = 0;
    public int appleNum = 3;
    public GameObject enemy;
    public int enemyNum = 4;
    public GameObject apple;
    public GameObject wall;
    public int wallNum = 15;
    public GameObject gameOverPanel;
    GameObject EnergyPanel;
    GameObject TimePanel;
    GameObject ScorePanel;
    GameObject Canvas;
    GameObject data;
    bool gameOver = false;
    float getAppleTime = 2f;
    float spendEnergyTime = 2f; 

    
    // Start is called before the first frame update
    void Start()
    {
      
        // Screens taller than 1950 pixels scale the orthographic size against a 1920 reference; at
        // 2340 pixels it grows by about 1.22 times.
        if (Screen.height > 1950)
        {
            Camera.main.orthographicSize *= Screen.height / 1920f;
            Camera.main.transform.position += new Vector3(0f,0.3f,0f);
        }
       
        data = GameObject.Find("dataObject");
        // These counts overwrite the inspector defaults, so the run scene needs the dataObject
        // carried over by DontDestroyOnLoad.
        appleNum = data.GetComponent<dataSave>().appleNum;
        enemyNum = data.GetComponent<dataSave>().enemyNum;
        wallNum = data.GetComponent<dataSave>().wallNum;
        EnergyPanel = GameObject.Find("EnergyPanel");
        TimePanel = GameObject.Find("TimePanel");
        ScorePanel = GameObject.Find("ScorePanel");
        Canvas = GameObject.Find("Canvas");
        MapInit();

    }

    void MapInit()
    {
        for (int i = 0; i < enemyNum; i++)
        {
            // Enemies start in a row at y 4, spaced 0.5 apart from x -2.5; with 11 enemies the
            // last one sits at x 2.5.
            Instantiate(enemy, new Vector3(0.5f*i-2.5f, 4, 0), Quaternion.AngleAxis(0, Vector3.forward));
        }
        for (int i = 0; i < wallNum; i++)
        {
            float w_x = Random.Range(-2.6f, 2.6f);                          //wall
            float w_y = Random.Range(-4.5f, 3.8f);
            Instantiate(wall, new Vector3(w_x, w_y,0), Quaternion.AngleAxis(0, Vector3.forward));
        }
        for (int i = 0; i < appleNum; i++)
        {
            addApple();
        }
    }

    void addApple()
    {
        float a_x = Random.Range(-2.6f, 2.6f);
        float a_y = Random.Range(-4.6f, 4.2f);
        Vector3 pos = new Vector3(a_x, a_y, 0);
        Instantiate(apple, pos, Quaternion.AngleAxis(0, Vector3.forward));
    }
    
    /// <summary>
    /// Rebuilds the energy bar every frame. Destroy takes effect at the end of the frame, so the
    /// loop over childCount sees a stable list of children.
    /// </summary>
    void UpdateEnergy(int e)
    {
                                                                    //update Energy
        for (int i = 0; i < EnergyPanel.transform.childCount; i++)
            Destroy(EnergyPanel.transform.GetChild(i).gameObject);
        for (int i = 0; i < e; i++)
        {
            GameObject icon = Instantiate(Energy);
            icon.transform.SetParent(EnergyPanel.transform);
            
        }
    }
    // Update is called once per frame
    void Update()
    {
        if (!gameOver)
        {

            if(Input.touchCount == 1)                           // Android端移动控制与闪现
            {
                if(Input.touches[0].phase == TouchPhase.Began)
                {
                    startTouch = Input.touches[0].position;
                }
                if (Input.touches[0].phase == TouchPhase.Ended)
                {
                    Vector2 swipe = Input.touches[0].position - startTouch;
                    // A release that moved less than touchDist in squared pixels counts as a tap;
                    // with the default of 10, that is under about 3.16 pixels.
                    if (swipe.sqrMagnitude < touchDist)
                    {
                        // A tap dashes jump units along the current direction, clamped to the play
                        // area, and does nothing when no direction has been set yet.
                        if (energyNum>0 && (x != 0 || y != 0))
                        {
                            spendEnergyTime = 0f;
                            energyNum--;
                            Vector3 target = transform.position + new Vector3(x * jump, y * jump, 0);
                            if (target.x > 2.6f) target.x = 2.6f;
                            if (target.x < -2.6f) target.x = -2.6f;
                            if (target.y > 4.4f) target.y = 4.4f;
                            if (target.y < -4.8f) target.y = -4.8f;
                            transform.position = target;
                        }
                        
                    }

                }
                else if (Input.touches[0].phase == TouchPhase.Moved)
                {
                    Vector2 swipe = Input.touches[0].position - startTouch;
                    // While dragging, the direction is redecided along whichever axis moved more;
                    // a swipe of (30, -50) gives x 0 and y -1.
                    if (swipe.sqrMagnitude > touchDist)
                    {
                        if (System.Math.Abs(swipe.x) > System.Math.Abs(swipe.y))
                        {
                            y = 0f;
                            if (swipe.x > 0) x = 1f;

                            else x = -1f;
                        }
                        else
                        {
                            x = 0f;
                            if (swipe.y > 0) y = 1f;
                            else y = -1f;
                        }
                    }

                }
            }
        
            UpdateEnergy(energyNum);                //energy

            // Both timers start at 2 and are reset to zero by a dash or an apple; showNote
            // compares them with 0.4.
            spendEnergyTime += Time.deltaTime;
            getAppleTime += Time.deltaTime;

            spendTime += Time.deltaTime;
            TimePanel.GetComponent<Text>().text = "时间" + spendTime.ToString();        //时间文本
            ScorePanel.GetComponent<Text>().text = "分数" + score.ToString();

            // Below the cap of 4, a point returns each time EnergyAddTime drops below zero, and
            // the timer restarts at 3; held at 3 while full, so the first refill comes 3 seconds
            // after the first dash.
            if (energyNum < 4)                 
            {
                EnergyAddTime -= Time.deltaTime;
                if (EnergyAddTime < 0)
                {
                    energyNum++;
                    EnergyAddTime = 3f;
                }
            }
            else
            {
                EnergyAddTime = 3f;
            }
            float moveX = Input.GetAxis("Horizontal");
            float moveY = Input.GetAxis("Vertical");
            // Keys change direction only at full deflection, so a partly ramped axis keeps the
            // previous direction.
            if (System.Math.Abs(moveX) == 1)
            {
                moveY = 0;
                y = 0;
                x = moveX;

            }
            else if (System.Math.Abs(moveY) == 1)
            {
                y = moveY;
                x = 0;
            }



            // Scaled by the fixed physics step, as in enemyMove.
            movement = new Vector2(speed * x * Time.fixedDeltaTime, speed * y * Time.fixedDeltaTime);//moving(pc);



            // Space triggers the same dash as a tap, clamped to x within ±2.6 and y from -4.8 to
            // 4.4.
            if (Input.GetKeyDown(KeyCode.Space))
            {
                if (x != 0 || y != 0)
                {
                    if (energyNum>0)                    //消耗能量
                    {
                        energyNum--;
                        spendEnergyTime = 0f;
                        Vector3 target = transform.position + new Vector3(x * jump, y * jump, 0);
                        if (target.x > 2.6f) target.x = 2.6f;
                        if (target.x < -2.6f) target.x = -2.6f;
                        if (target.y > 4.4f) target.y = 4.4f;
                        if (target.y < -4.8f) target.y = -4.8f;
                        transform.position = target;
                    }
                    

                }
            }
        }

    }


    //以下为固定帧率更新函数, 一般玩家控制在这里更新
    void FixedUpdate()
    {
        if (!gameOver)
        {
            if (rigidbodyComponent == null)
            {
                rigidbodyComponent = GetComponent<Rigidbody2D>();
            }

            rigidbodyComponent.velocity = movement;
        }
    }


    private void OnCollisionEnter2D(Collision2D collision)          //碰撞
    {
        //判断结束游戏的条件
        if (!gameOver)
        {
            switch (collision.gameObject.tag)
            {

                case "apple":
                    // Die destroys the apple, and addApple spawns a replacement, so the number of
                    // apples on the map stays the same.
                    collision.gameObject.SendMessage("Die");
                    score++;
                    addApple();

                    if(energyNum<4)                 //加能量
                    {
                        energyNum++;
                    }
                    getAppleTime = 0f;
                    break;

                case "enemy":
                    gameOver = true;
                    // The panel is instantiated first so that scoreTxt, moshiTxt, newRecord and
                    // noteTxt can be found inside it.
                    GameObject obj = Instantiate(gameOverPanel);
                    obj.transform.SetParent(Canvas.transform, false);
                    GameObject scoreTxt = GameObject.Find("scoreTxt");
                    GameObject moshiTxt = GameObject.Find("moshiTxt");
                    scoreTxt.GetComponent<Text>().text=score.ToString();
                    
                    string moshi = string.Empty;

                    //判断难易
                    if(enemyNum==11)
                    {
                        moshi += "困难";
                    }
                    else
                    {
                        moshi += "简单";
                    }

                    //判断速度
                    if(data.GetComponent<dataSave>().enemySpeed==100)
                    {
                        moshi += "修仙";
                    }
                    else
                    {
                        moshi += "休闲";
                    }

                    moshiTxt.GetComponent<Text>().text = moshi;

                    addPaiHang(moshi);
                   
                    showNote();
                    break;
            }


        }
    }


    /// <summary>
    /// Inserts the result into the saved four-entry list for moshi, ordered by higher score and
    /// then by shorter time. The first entry it beats is pushed down along with the rest, and the
    /// old fourth entry is dropped.
    /// </summary>
    void addPaiHang(string moshi)
    {


        string savedPaiHang = PlayerPrefs.GetString(moshi);
        string newPaiHang = string.Empty;
        // The saved string ends with a newline, so Split yields five parts with the last one
        // empty, and only indexes 0 to 3 are read.
        string[] paiHangArr=savedPaiHang.Split(new char[] { '\n' });
        string[] newArr = new string[] { "0 0.0s", "0 0.0s", "0 0.0s", "0 0.0s" };
        bool isChanged = false;
        for(int i = 0;i<4;i++)
        {
            string[] entry = paiHangArr[i].Split(new char[]{' '});
            // For example, with a saved list of 5 30.00s, 3 12.00s, 3 20.00s, a result of 3 in 15
            // seconds is slower than index 1 but faster than index 2, so it is placed at index 2.
            if(score>int.Parse(entry[0])||(score == int.Parse(entry[0])&& spendTime<float.Parse(entry[1].Replace("s",string.Empty))) )
            {
                isChanged = true;
                string addString = score.ToString() + " " + spendTime.ToString("f2") + "s";
                if(i==0)
                {
                    GameObject.Find("newRecord").GetComponent<Text>().text = "新纪录！";
                }
                else
                {
                    GameObject.Find("newRecord").GetComponent<Text>().text = string.Empty;
                }

                int j = 0   ,k = 0;
                bool isAdded = false;
                // j walks the old list and k the new one; at k equal to i the new entry is written
                // without advancing j, so with i at 2 the order becomes old 0, old 1, new, old 2.
                for(;k<4;k++)
                {
                    if(j==i && !isAdded)
                    {
                        newArr[k] =  addString;
                        isAdded = true;
                    }
                    else
                    {
                        newArr[k] = paiHangArr[j];
                        j++;
                    }
                }      
                break;          
            } 
        }

        if(isChanged == true)
        {
            for (int i = 0; i < 4; i++)
            {
                newPaiHang = newPaiHang + newArr[i] + '\n';        
            } 
        }
        else
        {
            for (int i = 0; i < 4; i++)
            {
                newPaiHang = newPaiHang + paiHangArr[i] + '\n';        
            }            
        }
        PlayerPrefs.SetString(moshi, newPaiHang);
            
    }


    /// <summary>
    /// Applies its checks in order, so a later match overwrites an earlier one: a dash within 0.4
    /// seconds outranks a recent apple, then no energy left, then more than four wall hits, then an
    /// apple within reach.
    /// </summary>
    void showNote()
    {
        int wallHits=0;                                    //用于检测墙是否被摧毁
        GameObject noteTxt = GameObject.Find("noteTxt");
        // Each of the nine (i, j) pairs casts one ray of length rayDist and examines only its
        // first hit, so at most nine walls can be counted.
        for (int i=-1;i<2;i++)
        {
            for(int j=-1;j<2;j++)
            {
                Ray2D ray = new Ray2D(transform.position, new Vector2(i, j));
                RaycastHit2D hit = Physics2D.Raycast(ray.origin, ray.direction, rayDist);

                if (hit.collider != null)
                {
                    GameObject go = hit.collider.gameObject;
                    if (go.CompareTag("apple"))
                    {
                        noteTxt.GetComponent<Text>().text="做人，不能太贪。";
                    }
                    if (go.CompareTag("wall")) wallHits++;
                }
            }
        }
        if(wallHits>4)
        {
            noteTxt.GetComponent<Text>().text="躲在角落的我瑟瑟发抖~";
        }
        if(energyNum==0)
        {
            noteTxt.GetComponent<Text>().text="留个黄方块总是好的";
        }
        if(getAppleTime<0.4)
        {
            noteTxt.GetComponent<Text>().text="做人，不能太贪。";
        }
        if (spendEnergyTime < 0.4)
        {
            noteTxt.GetComponent<Text>().text = "闪现送人头，礼轻情意重";
        }




    }
}
