/*
 * Each frame finds one object tagged "card" and re-enables its MeshRenderer if it is hidden.
 */
using UnityEngine;

public class SpawnNumber : MonoBehaviour
{
    void Update()
    {
        GameObject Template = GameObject.FindGameObjectWithTag("card");

        if (Template != null)
            if (!Template.GetComponent<MeshRenderer>().enabled)
                Template.GetComponent<MeshRenderer>().enabled = true;
    }
}
