/*
 * Shows a card's value as apples when the card is touched. Update raycasts each new touch, and on
 * a "card" collider reads CardValue from the hit object or its parents and starts SpawnApples.
 * SpawnApples adds one apple per unit every half second as children of the touched object.
 * DestroyApples then removes the apples one by one after five seconds. The spawned flag lets only
 * one spawning run proceed at a time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TouchNumber : MonoBehaviour {

    public GameObject apple;
    public Material apple_mat;
    public GameObject pop_SFX;
    private bool spawned;

    // Use this for initialization
    void Start () {
        // These loads from Resources replace any values set in the inspector.
        apple = Resources.Load<GameObject>("Prefabs/apple");
        apple_mat = Resources.Load<Material>("Materials/apple");
        pop_SFX = GameObject.Find("SFXButton");
	}

    // Update is called once per frame
    void Update () {
        foreach (Touch touch in Input.touches)
        {
            if (touch.phase == TouchPhase.Began)
            {
                Ray ray = Camera.main.ScreenPointToRay(touch.position);
                RaycastHit hit;
                if (Physics.Raycast(ray, out hit))
                {
                    if (hit.collider.tag == "card")
                    {
                        Debug.Log("Nome dell'oggetto colpito: " + hit.collider.gameObject.name);
                        Debug.Log("Nome del padre dell'oggetto colpito: " + hit.collider.gameObject.transform.parent.gameObject.name);
                        int value = hit.collider.gameObject.GetComponentInParent<CardValue>().value;

                        Debug.Log("Valore CARDVALUE dell'oggetto colpito: " + value);

                        if(hit.collider.gameObject.activeInHierarchy)
                            StartCoroutine(SpawnApples(hit.collider.gameObject.transform, value));
                    }
                }
            }
        }
    }

    IEnumerator SpawnApples(Transform T, int num)
    {
        // Negative values, such as RoundHandler's marker cards or the tutorial's disabled card,
        // spawn nothing.
        if (!spawned && num >= 0)
        {

            spawned = true;
            Vector3 newpos = Vector3.zero;
            float initial_y = newpos.y += 2.4f;
            newpos.x += 0.2f;

            // Placement starts at x 0.2 and y 2.4, and y rises 0.6 before each apple. Apples 1 to
            // 3 sit at y 3.0, 3.6 and 4.2. At i=4, x moves to -0.4 and y restarts, so the first
            // column holds three apples and later columns hold four.
            for (int i = 1; i < num+1; i++)
            {
                if(i%4 == 0) {
                    newpos.x -= 0.6f;
                    newpos.y = initial_y;
                }

                if (pop_SFX)
                    pop_SFX.GetComponent<AudioSource>().Play();

                GameObject newobj;
                
                newobj = Instantiate(apple, T);
                newobj.transform.rotation = Quaternion.identity;
               
                
                newpos.y += 0.6f;
                newobj.transform.localScale = new Vector3(0.8f,0.8f,0.8f);
                newobj.transform.localPosition = newpos;

                // The "apple" tag lets DestroyApples find these objects and lets TutorialScript
                // detect that apples exist.
                newobj.tag = "apple";
                newobj.GetComponent<Renderer>().material = apple_mat;
                newobj.AddComponent<AppleRotating>();

                yield return new WaitForSeconds(0.5f);
            }

            StartCoroutine(DestroyApples(T));
        }
        yield return null;
    }

    IEnumerator DestroyApples(Transform T)
    {
        // spawned is cleared before the 5 second wait, so a new touch can start spawning while the
        // earlier apples are still waiting to be removed.
        spawned = false;

        yield return new WaitForSeconds(5.0f);
        // GetComponentsInChildren also returns T itself; the tag filter keeps only the apples,
        // which are removed 0.3 seconds apart.
        Transform[] apples = T.gameObject.GetComponentsInChildren<Transform>();

        foreach (Transform apple in apples)
        {
            if (apple.tag == "apple")
            {
                Destroy(apple.gameObject);
                yield return new WaitForSeconds(0.3f);
            }
        }

        yield return null;
    }
}
