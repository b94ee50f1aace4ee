/*
 * Runs the drag-to-connect play of each level scene. One persistent instance reads the scene's
 * LevelManager and, every frame in a level, hit-tests the pointer against the dots. The first
 * touched dot starts a path. Dragging onto a dot that shares an undrawn line with the previous one
 * draws that line, clears it from the LevelManager's adjacency matrix and adds to its line count.
 * Update marks the level complete once that count reaches the total, and in timer mode a countdown
 * started by the first touch ends the game at zero.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameController : MonoBehaviour {

    /// <summary>
    /// Single shared instance: the first GameController to wake claims it and survives scene loads,
    /// and any later copy destroys its own object.
    /// </summary>
    public static GameController GameManagerInstance;

    public GameObject newLine;
    public GameObject hoverLine;
    public GameObject starParticle;
    public GameObject levelPageParticle;
    public Vector3 lineInitialPos;
    public Vector3 lineFinalPos;
    public string currentNode;
    public string previousNode;
    public bool firstTime = true;
    public bool timerModeActivated;
    public bool normalModeActivated;
    public bool dotsModeActivated;
    public int nodesCount;
    public float timeLeft;
    public List<AudioClip> audioClips = new List<AudioClip>();

    public LineRenderer linerend;

	private void Awake () {

        if (GameManagerInstance == null) {
            GameManagerInstance = this;
            // The hover line and both particle objects are kept alive with it, since this
            // component keeps using them in later scenes.
            DontDestroyOnLoad(gameObject);
            DontDestroyOnLoad(hoverLine);
            DontDestroyOnLoad(starParticle);
            DontDestroyOnLoad(levelPageParticle);
        } 
        else if (GameManagerInstance != this)
        {
            Destroy(gameObject);
        }

        // The presence of this one key stands for all six defaults, so they are written together
        // only on first run: every mode starts at level 1, with music and vibration on.
        if (!PlayerPrefs.HasKey("CurrentLevelNormalMode")) {
            PlayerPrefs.SetInt("CurrentLevelNormalMode", 1);
            PlayerPrefs.SetInt("CurrentLevelDotsMode", 1);
            PlayerPrefs.SetInt("CurrentLevelNormalModeTimer", 1);
            PlayerPrefs.SetInt("CurrentLevelDotsModeTimer", 1);
            PlayerPrefs.SetString("MusicOn", "true");
            PlayerPrefs.SetString("VibrationOn", "true");
        }
    }

    private void Start() {
        
        linerend = hoverLine.GetComponent<LineRenderer>();

        // Build index 0 is treated as the non-level scene; every other scene must contain an
        // object named LevelManager.
        if (SceneManager.GetActiveScene().buildIndex > 0) {

            nodesCount = GameObject.Find("LevelManager").GetComponent<LevelManager>().noOfNodes; 
            timeLeft = GameObject.Find("LevelManager").GetComponent<LevelManager>().levelTime;
        }

        if (PlayerPrefs.GetString("MusicOn") == "false") {

            // With music switched off, the first child object is disabled.
            transform.GetChild(0).gameObject.SetActive(false);
        }
    }

    private void Update() {

        if (SceneManager.GetActiveScene().buildIndex > 0) {
            
            DetectCurrentNode();

            // A line count equal to the total means every line is drawn. The visuals are hidden
            // and the level is flagged complete, which also stops DetectCurrentNode from drawing
            // and stops the timer.
            if (GameObject.Find("LevelManager").GetComponent<LevelManager>().countLines == GameObject.Find("LevelManager").GetComponent<LevelManager>().noOfLines) {

                hoverLine.SetActive(false);
                starParticle.SetActive(false);
                GameObject.Find("Canvas").GetComponent<UIManager>().panelLevel.transform.GetChild(4).gameObject.SetActive(false);
                GameObject.Find("LevelManager").GetComponent<LevelManager>().levelComplete = true;
            }
        }
    }

    private void DetectCurrentNode() {

    // Input is handled only while the button or touch is held, the level is neither complete nor
    // over, and the first child under LevelPanel's third child is inactive.
    if (Input.GetMouseButton(0) && !GameObject.Find("LevelManager").GetComponent<LevelManager>().levelComplete && !GameObject.Find("LevelManager").GetComponent<LevelManager>().gameOver && !GameObject.Find("LevelPanel").transform.GetChild(2).GetChild(0).gameObject.activeSelf) {

            Vector2 rayPos = new Vector2(Camera.main.ScreenToWorldPoint(Input.mousePosition).x, Camera.main.ScreenToWorldPoint(Input.mousePosition).y);

            if (!firstTime) {

                // After the first dot is touched, the touch indicator follows the pointer, but it
                // is hidden while the pointer is above 1550 screen pixels.
                if (Input.mousePosition.y > 1550) {

                    starParticle.SetActive(false);
                    GameObject.Find("Canvas").GetComponent<UIManager>().panelLevel.transform.GetChild(4).gameObject.SetActive(false);
                }
                else {

                    starParticle.SetActive(true);
                    GameObject.Find("Canvas").GetComponent<UIManager>().panelLevel.transform.GetChild(4).gameObject.SetActive(true);
                    GameObject.Find("Canvas").GetComponent<UIManager>().panelLevel.transform.GetChild(4).transform.position = Input.mousePosition;
                }
            }
            
            starParticle.transform.position = new Vector2(Camera.main.ScreenToWorldPoint(Input.mousePosition).x, Camera.main.ScreenToWorldPoint(Input.mousePosition).y);

            RaycastHit2D hit = Physics2D.Raycast(rayPos, Vector2.zero, 0f);
    
            // Because firstTime is cleared here, the block below also runs this same frame with
            // currentNode equal to previousNode, so it only sets lineFinalPos to this dot.
            if (hit && firstTime) {

                hoverLine.SetActive(true);
                currentNode = hit.transform.name;
                previousNode = hit.transform.name;
                lineInitialPos = GameObject.Find(previousNode).transform.position;
                GameObject.Find(currentNode).GetComponent<SpriteRenderer>().sprite = GameObject.Find("Canvas").GetComponent<UIManager>().newDotSprite;

                GameObject.Find("LevelManager").GetComponent<LevelManager>().drawLine = true;

                if (PlayerPrefs.GetString("VibrationOn") == "true") {

                    Vibration.Vibrate(100);
                }
                
                if (PlayerPrefs.GetString("MusicOn") == "true") {

                    transform.GetComponent<AudioSource>().clip = audioClips[0];
                    transform.GetComponent<AudioSource>().Play();
                }
                
                firstTime = false;
            }

            if (hit && !firstTime) {

                hoverLine.SetActive(true);
                starParticle.SetActive(true);
                currentNode = hit.transform.name;
                lineFinalPos = GameObject.Find(currentNode).transform.position;

                if (GameObject.Find("LevelManager").GetComponent<LevelManager>().Nodes[int.Parse(currentNode), int.Parse(previousNode)] == 0) {

                    currentNode = previousNode;
                    lineFinalPos = GameObject.Find(currentNode).transform.position;
                }

                // An entry of 1 means an undrawn line joins the dots. A permanent line is spawned
                // under NewLine, and both symmetric entries are zeroed so the line can't be drawn
                // twice. The hovered dot then becomes the new start of the path.
                if (currentNode != previousNode && GameObject.Find("LevelManager").GetComponent<LevelManager>().Nodes[int.Parse(currentNode), int.Parse(previousNode)] == 1) {

                    GameObject.Find(currentNode).GetComponent<SpriteRenderer>().sprite = GameObject.Find("Canvas").GetComponent<UIManager>().newDotSprite;

                    if (PlayerPrefs.GetString("VibrationOn") == "true") {

                        Vibration.Vibrate(100);
                    }
                    
                    if (PlayerPrefs.GetString("MusicOn") == "true") {

                        transform.GetComponent<AudioSource>().clip = audioClips[0];
                        transform.GetComponent<AudioSource>().Play();
                    }

                    var newLineObj = Instantiate(newLine, lineInitialPos, Quaternion.identity, GameObject.Find("NewLine").transform);
                    newLineObj.GetComponent<LineRenderer>().SetPosition(0, lineInitialPos);
                    newLineObj.GetComponent<LineRenderer>().SetPosition(1, lineFinalPos);

                    GameObject.Find("LevelManager").GetComponent<LevelManager>().Nodes[int.Parse(currentNode), int.Parse(previousNode)] = 0;
                    GameObject.Find("LevelManager").GetComponent<LevelManager>().Nodes[int.Parse(previousNode), int.Parse(currentNode)] = 0;

                    previousNode = currentNode;
                    lineInitialPos = GameObject.Find(previousNode).transform.position;
                
                    GameObject.Find("LevelManager").GetComponent<LevelManager>().countLines += 1;
                }
            }

            if (GameObject.Find("LevelManager").GetComponent<LevelManager>().drawLine) {

                // The rubber-band line runs from the last reached dot to the pointer.
                linerend.SetPosition(0, lineFinalPos);
                linerend.SetPosition(1, Camera.main.ScreenToWorldPoint(Input.mousePosition));
            }
        }

        // The countdown only starts after the first dot is touched, and stops once the level is complete.
        if (timerModeActivated && !firstTime && !GameObject.Find("LevelManager").GetComponent<LevelManager>().levelComplete) {
            
            timeLeft -= Time.deltaTime;

            // At zero, the pointer visuals are hidden and the level is flagged game over, which
            // blocks further input above.
            if (timeLeft <= 0) {

                hoverLine.SetActive(false);
                starParticle.SetActive(false);
                GameObject.Find("LevelManager").GetComponent<LevelManager>().gameOver = true;
            }
            else {
                
                // Shows the whole seconds left after "00:"; for example, 9.7 seconds becomes (int)
                // 9, formatted "09", shown as "00:09".
                GameObject.Find("Canvas").GetComponent<UIManager>().panelLevel.transform.GetChild(1).gameObject.GetComponent<Text>().text ="00:" + ((int) timeLeft).ToString("00");
            }
        }
    }
}
