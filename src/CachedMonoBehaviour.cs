/*
 * Gives lazily cached access to this component's GameObject, Transform, Rigidbody, Collider,
 * Collider2D and Renderer, for subclasses to use instead of repeated lookups. Each getter fills
 * its private field on first use and returns that field afterward.
 */
using UnityEngine;

public class CachedMonoBehaviour : MonoBehaviour 
{
	private GameObject CMB_GameOCachedGO;
	public GameObject cachedGameObject
	{
		get
		{
			// Unity overrides == on its objects, so a destroyed cached object also tests as null
			// here and triggers a fresh lookup.
			if(CMB_GameOCachedGO == null)
			{
				CMB_GameOCachedGO = base.gameObject;
			}
			return CMB_GameOCachedGO;
		}
	}

	private Transform CMB_TransformCachedTransform;
	public Transform cachedTransform
	{
		get
		{
			if(CMB_TransformCachedTransform == null)
			{
				CMB_TransformCachedTransform = base.transform;
			}
			return CMB_TransformCachedTransform;
		}
	}

	private Rigidbody CMB_RigidbodyCachedRigidbody;
	public Rigidbody cachedRigidbody
	{
		get
		{
			if(CMB_RigidbodyCachedRigidbody == null)
			{
				// GetComponent returns null when the component is absent, so on such objects the
				// lookup is repeated on every access.
				CMB_RigidbodyCachedRigidbody = base.GetComponent<Rigidbody>();
			}
			return CMB_RigidbodyCachedRigidbody;
		}
	}

	private Collider CMB_ColliderCachedCollider;
	public Collider cachedCollider
	{
		get
		{
			if(CMB_ColliderCachedCollider == null)
			{
				CMB_ColliderCachedCollider = base.GetComponent<Collider>();
			}
			return CMB_ColliderCachedCollider;
		}
	}
	private Collider2D CMB_ColliderCachedCollider2D;
	public Collider2D cachedCollider2D
	{
		get
		{
			if(CMB_ColliderCachedCollider2D == null)
			{
				CMB_ColliderCachedCollider2D = base.GetComponent<Collider2D>();
			}
			return CMB_ColliderCachedCollider2D;
		}
	}

	private Renderer CMB_RendererCachedRenderer;
	public Renderer cachedRenderer
	{
		get
		{
			if(CMB_RendererCachedRenderer == null)
			{
				CMB_RendererCachedRenderer = base.GetComponent<Renderer>();
			}
			return CMB_RendererCachedRenderer;
		}
	}
}
