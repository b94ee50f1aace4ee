/*
 * Builds, on level load, a symmetric adjacency matrix of the lines the level requires. Each child
 * of Lines is matched by its two endpoints to children of Nodes, and the matched node names,
 * parsed as indices, set a 1 in both directions. In timer mode it also reads the level time from
 * the panel text and passes it to the GameController.
 */
using UnityEngine;


public class LevelManager : MonoBehaviour {

    public int[,] Nodes;
    public int noOfNodes;
    public int noOfLines;
    public int countLines;
    public bool gameOver;
    public bool levelComplete;
    public bool drawLine;
    public string textdata;
    public int levelTime;

    private GameObject Line;
    private GameObject Node;
    private Vector3 intialPosOfLine;
    private Vector3 finalPosOfLine;
    private string firstNode;
    private string secondNode;


    void Awake () {     
        
        Line = GameObject.Find("Lines");
        noOfLines = Line.GetComponent<Transform>().childCount;

        Node = GameObject.Find("Nodes");
        noOfNodes = Node.GetComponent<Transform>().childCount;

         if (GameObject.Find("GameManager").GetComponent<GameController>().timerModeActivated ) {
            
            textdata = GameObject.Find("LevelPanel").transform.GetChild(1).gameObject.GetComponent<UnityEngine.UI.Text>().text;
            // Takes the two characters after the last colon; for example, "00:30" gives "30", a
            // level time of 30 seconds.
            textdata = textdata.Substring(textdata.LastIndexOf(":") + 1, 2);
            levelTime = int.Parse(textdata);

            GameObject.Find("GameManager").GetComponent<GameController>().timeLeft = levelTime;
        }

        Nodes = new int[noOfNodes, noOfNodes];

        for (int i = 0; i < noOfNodes; i++) {

            for (int j = 0; j < noOfNodes; j++) {

                Nodes[i,j] = 0;  
            }
        }

       // Endpoints are matched to node positions by exact Vector3 equality, so each line's ends
       // must sit exactly on its dots.
       for (int i = 0; i < noOfLines; i++) {

           intialPosOfLine = Line.transform.GetChild(i).gameObject.GetComponent<LineRenderer>().GetPosition(0);
           finalPosOfLine = Line.transform.GetChild(i).gameObject.GetComponent<LineRenderer>().GetPosition(1);

            for (int j = 0; j < noOfNodes; j++) {

                if (intialPosOfLine.Equals(Node.transform.GetChild(j).transform.position)) {

                    firstNode = Node.transform.GetChild(j).name;
                }

                if (finalPosOfLine.Equals(Node.transform.GetChild(j).transform.position)) {

                    secondNode = Node.transform.GetChild(j).name;
                }
            }

            Nodes[int.Parse(firstNode), int.Parse(secondNode)] = 1;
            Nodes[int.Parse(secondNode), int.Parse(firstNode)] = 1;
        }

    }
}
