/*
 * Holds inspector-tunable shader values, each next to a label string, and exposes the most
 * recently awakened instance through a static field. SetValue writes one number to both floats,
 * and inspector edits trigger Refresh through OnValidate.
 */
using UnityEngine;

public class ShaderGlobalAttributes : MonoBehaviour {

    public static ShaderGlobalAttributes instance;

    public string SceneMatteBrightness;
    [Range(1f,2f)]
    public float attribute1;

    public string FakeAO;
    [Range(-105f,1f)]
    public float attribute2;

    public string RimColor;
    public Color color1;

    void Awake()
    {
        instance = this;
    }
	
    public void SetValue(float attrib)
    {
        attribute1 = attrib;
        attribute2 = attrib;
        Refresh();
    }

    void Refresh()
    {
    }

    void OnValidate()
    {
        Refresh();
    }

    /// <summary>
    /// Clears the shared reference whenever any instance is destroyed, including one that is no
    /// longer the current instance.
    /// </summary>
    void OnDestroy()
    {
        instance = null;
    }
}
