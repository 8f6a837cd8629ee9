/*
 * Shows the GameManager singleton's version on the assigned 3D text at Start.
 */
using UnityEngine;

public class SetVersionTo3DText : MonoBehaviour
{
    public TextMesh Text3D;

    void Start()
    {
        Text3D.text = "Version " + Singleton<GameManager>.Instance.version;
    }
}
