using com.lordazo.shaqfu.Managers;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;

/// <summary>
/// Antialiasing switcher.
/// This class is for changing renders preferences
/// in editor. Designed to reduce amount of aliasing in final scene.
/// </summary>
public class AntialiasingSwitcher : MonoBehaviour
{
    /// <summary>
    /// The _target.
    /// </summary>
    [SerializeField]
    Antialiasing _target;
    
    /// <summary>
    /// The _show generated normals.
    /// </summary>
    [SerializeField]
    bool _showGeneratedNormals;
    
    /// <summary>
    /// The _offset scale.
    /// </summary>
    [SerializeField]
    float _offsetScale;
    
    /// <summary>
    /// The _blur radius.
    /// </summary>
    [SerializeField]
    float _blurRadius;

    /// <summary>
    /// The _edge treshold min.
    /// </summary>
    [SerializeField]
    float _edgeThresholdMin;
    
    /// <summary>
    /// The _edge treshold.
    /// </summary>
    [SerializeField]
    float _edgeThreshold;
    
    /// <summary>
    /// The _edge sharpness.
    /// </summary>
    [SerializeField]
    float _edgeSharpness;

    /// <summary>
    /// The _dlaa sharp.
    /// </summary>
    [SerializeField]
    bool _dlaaSharp;

    /// <summary>
    /// The _shader.
    /// </summary>
    [SerializeField]
    Shader _shader;

    /// <summary>
    /// Awake this instance.
    /// </summary>
    private void Awake()
    {
		#if UNITY_EDITOR
		if(Resources.FindObjectsOfTypeAll<AntialiasingSwitcher>().Length > 1)
		{
			UnityEditor.EditorApplication.isPlaying = false;
			Utils.LogError("Have more than one switcher in scene! Stopping, " +
				"and delete self!");
			DestroyImmediate(this);
			return;
		}
		_target = GetComponent<Antialiasing>();

        if (!(_target))
			return;

        if (_showGeneratedNormals != _target.showGeneratedNormals)
        {
            _target.showGeneratedNormals = !_target.showGeneratedNormals;
        }

        if (_offsetScale != _target.offsetScale)
        {
            _target.offsetScale = _offsetScale;
        }

        if (_blurRadius != _target.blurRadius)
        {
            _target.blurRadius = _blurRadius;
        }

        if (_edgeThresholdMin != _target.edgeThresholdMin)
        {
            _target.edgeThresholdMin = _edgeThresholdMin;
        }

        if (_edgeThreshold != _target.edgeThreshold)
        {
            _target.edgeThreshold = _edgeThreshold;
        }

        if (_edgeSharpness != _target.edgeSharpness)
        {
            _target.edgeSharpness = _edgeSharpness;
        }

        if (_dlaaSharp != _target.dlaaSharp)
        {
            _target.dlaaSharp = _dlaaSharp;
        }

        if (_shader != _target.shader)
        {
            _target.shader = _shader;
        }
		#endif
	}
}
