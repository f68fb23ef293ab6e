/*
 * Gives a particle renderer its own material copy whose render queue is placed relative to a
 * UIWidget's shader queue, or set to a fixed number. The change is applied one frame after Awake,
 * and the copy is destroyed together with the component.
 */
using UnityEngine;
using System.Collections;

public class SetRenderQueue : MonoBehaviour
{
	public enum Sort { None, Front, Back }

	public UIWidget standardWidget;
	public Sort sort;

	Renderer renderer;
	int originRenderQueue;
	public int renderQueue;
	public int currRenderQueue;

	Material mMat;

	void Awake ()
	{
		var particle = GetComponent<ParticleSystem>();
		if(particle != null){
			renderer = particle.GetComponent<Renderer>();
			originRenderQueue = renderer.sharedMaterial.renderQueue;
		}
			
		StartCoroutine(Co_SetQueue());
	}

	IEnumerator Co_SetQueue()
	{
		yield return new WaitForEndOfFrame();

		// Nothing changes when neither a widget nor a nonzero renderQueue is set. When a widget is
		// set, it takes precedence over renderQueue.
		if(standardWidget == null && renderQueue == 0)
			yield break;

		if(standardWidget != null)
		{
			switch(sort)
			{
			case Sort.None : 
				SetQueue(originRenderQueue);
				break;
			case Sort.Front : 
				SetQueue(standardWidget.shader.renderQueue + 1);
				break;
			case Sort.Back : 
				SetQueue(standardWidget.shader.renderQueue - 1);
				break;
			}
		}
		else
			SetQueue(renderQueue);

		currRenderQueue = renderer.material.renderQueue;
	}

	void SetQueue(int queue)
	{
		var standardMat = renderer.sharedMaterial;
		// Assigning a new copy, rather than editing sharedMaterial, leaves other renderers that
		// share the material untouched. mMat keeps the copy so that OnDestroy can free it.
		var newMat = new Material(standardMat);
		newMat.renderQueue = queue;
		renderer.material = newMat;
		mMat = newMat;
	}

	void OnDestroy ()
	{
		if(mMat != null)
			Destroy(mMat);
	}
}
