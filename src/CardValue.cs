/*
 * Spawns floating number or sign models as children of an image target, giving each
 * BalloonFloating and a shared material and leaving its renderer off. SpawnModel first clears
 * earlier models through DestroyPreviousNumber, which matches the "*_" marker given to digit
 * clones. Values 0 to 9 place obj[value]; -1 and -2 place a sign from obj[11] or obj[12] on the
 * left and obj[10] on the right. Update turns key presses into spawns on targets with specific
 * names, removing "_balloon" children first.
 */
using UnityEngine;
using Vuforia;

public class CardValue : MonoBehaviour
{
    public int value;
    public GameObject[] obj;
    public Material mat;

    public void SpawnModel(int n)
    {
        DestroyPreviousNumber();
       
        value = n;
        
        // Models sit 0.17 in front on Z; in the sign branch the sign goes to x = -1.1 and the
        // second model to -1.1 + 2.2 = 1.1.
        Vector3 localPos = new Vector3(0f, 0f, -0.17f);
        Vector3 localScale = new Vector3(0.5f, 0.5f, 0.5f);

        // A value above 9 matches neither branch, so the call only clears earlier models.
        if ((value >= 0)&&(value <= 9))
        {
            GameObject clone;
            clone = Instantiate(obj[value], this.transform);
            clone.tag = "card";
            clone.name = "*_" + value + "_*";
            clone.transform.localScale = localScale;
            clone.transform.localPosition = localPos;
            clone.transform.Rotate(0f, 180f, 0f);
            clone.AddComponent<BalloonFloating>();
            // Only the digit clone gets a collider and the "card" tag.
            clone.AddComponent<BoxCollider>();
            Renderer mesh = clone.GetComponent<Renderer>();
            mesh.material = mat;
            // Spawned hidden; nothing in this class turns the renderer back on.
            clone.GetComponent<MeshRenderer>().enabled = false;
        }
        else if (value < 0)  // Addizione = -1 || Sottrazione = -2
        {
            // Segno (+ or -) #################################################
            GameObject clone2 = null;
            // For a negative value other than -1 or -2, clone2 stays null, so the lines below fail
            // on it.
            if (value == -1)
                clone2 = Instantiate(obj[11], this.transform);
            else if (value == -2)
                clone2 = Instantiate(obj[12], this.transform);

            localPos.x -= 1.1f;
            clone2.transform.localPosition = localPos;
            clone2.transform.Rotate(0f, 180f, 0f);
            clone2.transform.localScale = localScale;
            clone2.AddComponent<BalloonFloating>();
            clone2.GetComponent<Renderer>().material = mat;
            
            // Probabilità (?) ################################################
            GameObject clone;
            clone = Instantiate(obj[10], this.transform);
            localPos.x += 2.2f;
            clone.transform.localPosition = localPos;
            clone.transform.Rotate(0f, 180f, 0f);
            clone.transform.localScale = localScale;
            clone.AddComponent<BalloonFloating>();
            clone.GetComponent<Renderer>().material = mat;
            clone.GetComponent<MeshRenderer>().enabled = false;
            
            //#################################################################            
            clone2.GetComponent<MeshRenderer>().enabled = false;
        }
    }

    public void DestroyPreviousNumber()
    {
        // Destroy is deferred to the end of the frame, so removing children while iterating
        // transform does not disturb the loop. Clones from the sign branch keep their instantiated
        // names and are matched only if those contain the marker.
        foreach (Transform child in transform)
        {
            if (child.gameObject.name.Contains("*_"))
            {
                Destroy(child.gameObject);
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        // The 0 and 3 keys are also read by ChangeFoxAnimation, so one press can both spawn a
        // model here and change the fox animation.
        if (Input.GetKeyDown(KeyCode.Alpha0))       // Addizione
        {
            if (gameObject.name == "ImageTarget_Viola")
            {
                foreach (Transform child in transform)
                {
                    if (child.gameObject.name.Contains("_balloon"))
                    {
                        Destroy(child.gameObject);
                    }
                }

                SpawnModel(-1);
            }
        }
        else if (Input.GetKeyDown(KeyCode.P))  // Sottrazione
        {
            if (gameObject.name == "ImageTarget_Viola")
            {
                foreach (Transform child in transform)
                {
                    if (child.gameObject.name.Contains("_balloon"))
                    {
                        Destroy(child.gameObject);
                    }
                }

                SpawnModel(-2);
            }
        }
        else if (Input.GetKeyDown(KeyCode.Alpha3))
        {
            if (gameObject.name == "ImageTarget_Rosso")
            {
                foreach (Transform child in transform)
                {
                    if (child.gameObject.name.Contains("_balloon"))
                    {
                        Destroy(child.gameObject);
                    }
                }

                SpawnModel(3);
            }
        }
    }
}
