/*
 * Loads meshes from Resources for four environment slots, caches each by environment index and
 * unique ID, and assigns them to the requesting loader's mesh filter. Deferred requests and frees
 * are queued, and a repeating UpdateLoading tick processes them a step at a time. Each tick may
 * free one queued loader, then does exactly one of: unloading one mesh, starting one async
 * request, or finishing the pending one. Instant requests and frees skip the queues. Freed meshes
 * keep their cache key with a null value so a later request reloads them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class cAsyncAssetsManager : MonoBehaviour
{
	private ResourceRequest m_AssetRequest;
	private int m_AssetRequestIndex;
	
	public List<cSection.cNewMeshLoader> m_RequestedMeshesList = new List<cSection.cNewMeshLoader>();
	public List<cSection.cNewMeshLoader>[] m_LoadedMeshesList = new List<cSection.cNewMeshLoader>[ 4 ];

	public Dictionary<int,Mesh>[] m_MeshLoaded = new Dictionary<int, Mesh>[ 4 ];

	public Stack<cSection.cNewMeshLoader> m_AssetsToFree = new Stack<cSection.cNewMeshLoader>();
	public Stack<Mesh> m_MeshToUnload = new Stack<Mesh>();

	void Awake()
	{
		for ( int i = 0; i < 4; i++ )
		{
			m_MeshLoaded[ i ] = new Dictionary<int, Mesh>();
			m_LoadedMeshesList[ i ] = new List<cSection.cNewMeshLoader>();
		}

		// The tick interval is clamped to between 1/60 and 1/30 seconds; for example a target
		// frame rate of 120 gives 1/120, which is raised to 1/60.
		InvokeRepeating( "UpdateLoading", 0.0f, Mathf.Clamp( 1.0f / (float)Application.targetFrameRate, 1.0f / 60f, 1.0f / 30f ) );
	}
	
	public void RequestAsset( cSection.cNewMeshLoader objectData, bool bInstant = false )
	{
		int envIndex = ( int )objectData.m_Environment;
		
		if ( envIndex == ( int )cSection.EnvironType.eENVIRON_NONE )
		{
			return;
		}

		int uniqueID = objectData.m_UniqueID;

		if ( bInstant )
		{
			// A cache hit with a live mesh only attaches it and returns, so that loader is not
			// added to m_LoadedMeshesList.
			if ( m_MeshLoaded[ envIndex ].ContainsKey( uniqueID ) )
			{
				// A key with a null mesh marks a freed mesh, so it is loaded again rather than
				// attached from the cache.
				if ( m_MeshLoaded[ envIndex ][ uniqueID ] == null )
					m_MeshLoaded[ envIndex ][ uniqueID ] = Resources.Load( objectData.m_MeshResourceName ) as Mesh;
				else
				{
					objectData.m_MeshFilterReference.mesh = m_MeshLoaded[ envIndex ][ uniqueID ];
					return;
				}
			}
			else
			{
				m_MeshLoaded[ envIndex ].Add( uniqueID, Resources.Load( objectData.m_MeshResourceName ) as Mesh );
			}

			objectData.m_MeshFilterReference.mesh = m_MeshLoaded[ envIndex ][ uniqueID ];

			m_LoadedMeshesList[ envIndex ].Add( objectData );
		}
		else
		{
			// Attaching a cached mesh here also skips m_LoadedMeshesList, so FreeEnvironmentAssets
			// will not free this loader.
			if ( m_MeshLoaded[ envIndex ].ContainsKey( uniqueID ) && m_MeshLoaded[ envIndex ][ uniqueID ] != null )
			{
				objectData.m_MeshFilterReference.mesh = m_MeshLoaded[ envIndex ][ uniqueID ];
			}
			else
			{
				m_RequestedMeshesList.Add( objectData );
			}
		}
	}

	private void ClearAssetIds( cSection.cNewMeshLoader meshLoader )
	{
		int uniqueID = meshLoader.m_UniqueID;
		int envIndex = ( int )meshLoader.m_Environment;

		// The key must already exist. It is kept with a null value so a later request reloads the
		// mesh; a mesh already freed is not unloaded again.
		if ( m_MeshLoaded[ envIndex ][ uniqueID ] != null )
			m_MeshToUnload.Push( m_MeshLoaded[ envIndex ][ uniqueID ] );

		m_MeshLoaded[ envIndex ][ uniqueID ] = null;
		meshLoader.m_MeshFilterReference.mesh = null;
	}
	
	public void ClearLoadingQueue()
	{
		if ( m_AssetRequest != null )
		{
			// Dropping the reference discards the pending result, and clearing the list below
			// keeps m_AssetRequestIndex from pointing at a removed entry.
			m_AssetRequest = null;
		}

		m_RequestedMeshesList.Clear();
		m_MeshToUnload.Clear();
		m_AssetsToFree.Clear();
	}
	
	private void UpdateLoading()
	{
		if ( m_AssetsToFree.Count > 0 )
		{
			// A loader whose key is not in the cache stays on top of the stack and is checked
			// again on later ticks.
			cSection.cNewMeshLoader currLoader = m_AssetsToFree.Peek();

			if ( m_MeshLoaded[ ( int )currLoader.m_Environment ].ContainsKey( currLoader.m_UniqueID ) )
			{
				ClearAssetIds( currLoader );

				m_AssetsToFree.Pop();
			}
		}

		if ( m_MeshToUnload.Count > 0 )
		{
			 Resources.UnloadAsset( m_MeshToUnload.Pop() );
		}
		else if ( m_AssetRequest == null && m_RequestedMeshesList.Count > 0 )
		{
			// Taking the last entry means the RemoveAt on completion removes from the end, and
			// requests added while loading go after this index, so it stays valid.
			m_AssetRequestIndex = m_RequestedMeshesList.Count - 1;
			m_AssetRequest = Resources.LoadAsync( m_RequestedMeshesList[ m_AssetRequestIndex ].m_MeshResourceName );
		}
		else if ( m_AssetRequest != null && m_AssetRequest.isDone )
		{
			int lastPoppedNumber = m_AssetRequestIndex;
			int envIndex = (int)m_RequestedMeshesList[ lastPoppedNumber ].m_Environment;
			int uniqueID = m_RequestedMeshesList[ lastPoppedNumber ].m_UniqueID;

			if ( m_MeshLoaded[ envIndex ].ContainsKey( uniqueID ) )
			{
				if ( m_MeshLoaded[ envIndex ][ uniqueID ] == null )
					m_MeshLoaded[ envIndex ][ uniqueID ] = Resources.Load( m_RequestedMeshesList[ lastPoppedNumber ].m_MeshResourceName ) as Mesh;
			}
			else
			{
				m_MeshLoaded[ envIndex ].Add( uniqueID, Resources.Load( m_RequestedMeshesList[ lastPoppedNumber ].m_MeshResourceName ) as Mesh );
			}

			m_LoadedMeshesList[ envIndex ].Add( m_RequestedMeshesList[ lastPoppedNumber ] );

			m_RequestedMeshesList[ lastPoppedNumber ].m_MeshFilterReference.mesh = m_MeshLoaded[ envIndex ][ uniqueID ];

			m_RequestedMeshesList.RemoveAt( lastPoppedNumber );
			
			m_AssetRequest = null;
		}
	}

	public bool IsLoading()
	{
		return m_RequestedMeshesList.Count > 0;
	}

	public bool FreeAsset( cSection.cNewMeshLoader meshLoader, bool bInstant = false )
	{
		if ( bInstant )
		{
			int uniqueID = meshLoader.m_UniqueID;
			int envIndex = ( int )meshLoader.m_Environment;
			
			// The Mesh is tested through Unity's object truth check. ClearAssetIds pushes the
			// mesh, and it is popped and unloaded at once instead of on a later tick.
			if ( m_MeshLoaded[ envIndex ].ContainsKey( uniqueID ) && m_MeshLoaded[ envIndex ][ uniqueID ] )
			{
				ClearAssetIds( meshLoader );
				Resources.UnloadAsset( m_MeshToUnload.Pop() );
			}
		}
		else
		{
			m_AssetsToFree.Push( meshLoader );
		}

		// Every path returns false.
		return false;
	}

	public void FreeEnvironmentAssets( int env, bool bInstant )
	{
		// In deferred mode the loaders are only queued, yet the list is cleared at once.
		for ( int i = 0, count = m_LoadedMeshesList[ env ].Count; i < count; i++ )
			FreeAsset( m_LoadedMeshesList[ env ][ i ], bInstant );

		m_LoadedMeshesList[ env ].Clear();
	}
}
