/*
 * Maps number keys 0 to 4 to FoxAnimations.ChangeAnimation with the same index and a zero second
 * argument, running the coroutine on this component; keys 0 and 3 also drive CardValue.
 */
using UnityEngine;

public class ChangeFoxAnimation : MonoBehaviour
{
    public FoxAnimations fox;

    // Update is called once per frame
    void Update()
    {
        if(Input.GetKeyDown(KeyCode.Alpha0))
        {
            // The else-if order means only the first matching key is handled per frame.
            StartCoroutine(fox.ChangeAnimation(0,0f));
        }
        else if (Input.GetKeyDown(KeyCode.Alpha1))
        {
            StartCoroutine(fox.ChangeAnimation(1, 0f));
        }
        else if (Input.GetKeyDown(KeyCode.Alpha2))
        {            
            StartCoroutine(fox.ChangeAnimation(2, 0f));
        }
        else if (Input.GetKeyDown(KeyCode.Alpha3))
        {            
            StartCoroutine(fox.ChangeAnimation(3, 0f));
        }
        else if (Input.GetKeyDown(KeyCode.Alpha4))
        {            
            StartCoroutine(fox.ChangeAnimation(4, 0f));
        }


    }
}
