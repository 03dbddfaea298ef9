/*
 * Collects DragonBones armatures under the first child, starts each one's "Sprite" animation and
 * logs its length.
 */
using System.Collections.Generic;
using DragonBones;
using UnityEngine;

public class test002 : MonoBehaviour
{
    public List<UnityArmatureComponent> animation = new List<UnityArmatureComponent>();

    // Use this for initialization
    void Start()
    {
        foreach (Transform child in gameObject.transform.GetChild(0).transform)
        {
            // Every child except the one named "skillName" is added, including children without an
            // armature component.
            if (child.name != "skillName")
            {
                animation.Add(child.GetComponent<UnityArmatureComponent>());
            }
        }
        for (int i = 0; i < animation.Count; i++)
        {
            animation[i].animation.Play("Sprite");
            // Divides the clip's total time by the play speed to log the real duration, for
            // example 2 s at timeScale 0.5 gives 4 s.
            Debug.Log(animation[i].name + "____:" + animation[i].animation.Play("Sprite").totalTime / animation[i].animation.timeScale);
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}
