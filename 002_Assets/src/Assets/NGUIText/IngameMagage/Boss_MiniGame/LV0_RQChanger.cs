/*
 * Sets the render queue of the first material of the mesh renderer, or of a directly assigned
 * material, in Awake and each Update, and removes this component once Time.timeSinceLevelLoad is
 * positive.
 */
using UnityEngine;
[ExecuteInEditMode]
public class LV0_RQChanger : MonoBehaviour {

	public Material _mat;
	public int _renderQueue;
	public MeshRenderer _meshRender;

	void Awake(){
		if (_meshRender != null){
			_mat = _meshRender.materials[0];
			
		}
		if (_mat != null){
			_mat.renderQueue = _renderQueue;
		}
	}
	
	// Update is called once per frame
	void Update () {
		if (_meshRender != null){
			_mat = _meshRender.materials[0];
		}
		if (_mat != null){
			if (Time.timeSinceLevelLoad > 0)
			{
				Destroy(this);
			}
			else
			{
				_mat.renderQueue = _renderQueue;
			}
		}
	}
}
