/*
 * Highlights an object and its renderer children, either by swapping to a highlight material and
 * colour or by pulsing colours. Awake picks up the normal and highlight materials and records
 * starting colours. Highlight(true) starts a steady or animated highlight, and Highlight(false)
 * restores the originals. During animation, a repeating invoke flips each target colour every
 * interval while Update blends toward it.
 */
using UnityEngine;
using System.Collections.Generic;

public class Highlighter : MonoBehaviour {

	// User Inputs
	[SerializeField]
    private Color m_HighlightColour = Color.yellow;
	[SerializeField]
	private MapEnums.eMaterialType m_materialType;
	private Material m_materialNormal;
	private Material m_materialHighlight;
	[SerializeField]
	private bool m_useSharedMaterial = true;
	[SerializeField]
	private bool m_Animated;
	[SerializeField]
	private float m_AnimationSpeed = 2;
	[SerializeField]
	private float m_AnimationInterval = 0.4f;

	private List<GameObject> m_objects;
	private Color[] m_initColours;
	private Color[] m_targetColour;
	private int numOfObjects;

	private bool doAnimate;

	private void Awake()
	{
		m_materialNormal = GameManager.Instance.MapMaterials.GetMaterialsFor(m_materialType).normal;
		m_materialHighlight = GameManager.Instance.MapMaterials.GetMaterialsFor(m_materialType).highlight;

		m_objects = new List<GameObject>();
		// Iterating a Transform visits only direct children, so deeper renderers are not
		// highlighted.
		foreach( Transform childTransform in transform )
		{
			if( childTransform.renderer != null )
				m_objects.Add( childTransform.gameObject );
		}

		if( renderer != null )
			m_objects.Add( gameObject );

		numOfObjects = m_objects.Count;
		m_initColours = new Color[ numOfObjects ];
		m_targetColour = new Color[ numOfObjects ];

		ResetColours();
	}

	public void ResetColours()
	{
		Color col = Color.white;
		for( int i = 0; i < numOfObjects; i++ )
		{
			col.a = m_materialHighlight.color.a;
			// With a shared material the starting colour is white with the highlight material's
			// alpha; otherwise each renderer's own material colour is used.
			m_initColours[ i ] = m_targetColour[ i ] = m_useSharedMaterial? col : m_objects[ i ].renderer.material.color;
		}
	}

	public void Highlight( bool param )
	{
		if(param)
		{
			// Ignores repeated calls while already animating, so the pulse timer is not restarted.
			if(doAnimate) return;

			if( m_Animated) 
			{
				doAnimate = true;

				for( int i = 0; i < numOfObjects; i++ )
				{
					// Writing to sharedMaterial changes the material asset itself, so every
					// renderer using it is affected.
					if( m_useSharedMaterial ) m_objects[ i ].renderer.sharedMaterial = m_materialHighlight;
					m_targetColour[ i ] = m_HighlightColour;
				}

				CancelInvoke("inv_SwitchTargetColour");
				// Every interval, inv_SwitchTargetColour flips the targets, and Update lerps
				// toward them.
				InvokeRepeating( "inv_SwitchTargetColour", m_AnimationInterval, m_AnimationInterval );
			}
			else
			{
				for( int i = 0; i < numOfObjects; i++ )
				{
					if( m_useSharedMaterial )
					{
						m_objects[ i ].renderer.sharedMaterial = m_materialHighlight;
						m_objects[ i ].renderer.sharedMaterial.color = m_HighlightColour;
					}
					else
					{
						m_objects[ i ].renderer.material.color = m_HighlightColour;
					}
				}
			}
		}
		else
		{
			CancelInvoke("inv_SwitchTargetColour");
			doAnimate = false;
            
			for (int i = 0; i < numOfObjects; i++)
			{
				if (m_useSharedMaterial)
				{
					m_objects[i].renderer.sharedMaterial = m_materialNormal;
				}
				else
				{
					m_objects[i].renderer.material.color = m_initColours[i];
				}
			}
		}
	}

	private void Update()
	{
		if( !doAnimate ) return;

		if(m_useSharedMaterial)
		{
			for( int i = 0; i < numOfObjects; i++ )
			{
				// The lerp moves a fraction of the remaining gap each frame (speed 2 at 0.016 s
				// gives about 3%), so colours approach their target without snapping to it.
				m_objects[ i ].renderer.sharedMaterial.color = Color.Lerp( m_objects[ i ].renderer.sharedMaterial.color, m_targetColour[ i ], Time.deltaTime * m_AnimationSpeed);
			}
		}
		else
		{
			for( int i = 0; i < numOfObjects; i++ )
			{
				m_objects[i].renderer.material.color = Color.Lerp( m_objects[ i ].renderer.material.color, m_targetColour[ i ], Time.deltaTime * m_AnimationSpeed);
			}
		}
	}

	private void inv_SwitchTargetColour()
	{
		for( int i = 0; i < numOfObjects; i++ )
		{
			// Alternates each object between the highlight colour and its starting colour.
			m_targetColour[ i ] = m_targetColour[ i ] == m_HighlightColour? m_initColours[ i ] : m_HighlightColour;
		}
	}
}
