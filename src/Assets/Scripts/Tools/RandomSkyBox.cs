/*
 * Sets the scene skybox to a random material at Awake; the integer Random.Range never returns
 * Length.
 */
using UnityEngine;

public class RandomSkyBox : MonoBehaviour {

    public Material[] skyboxs;

    public void Awake()
    {
        int rand = Random.Range(0, skyboxs.Length);

        RenderSettings.skybox = skyboxs[rand];
        
    }
}
