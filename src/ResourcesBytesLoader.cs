/*
 * Loads a TextAsset from Resources by name, turns it into a texture on this object's renderer, and
 * hides the object when the asset is missing. Start calls Set once when init is true. Every frame,
 * UpdateQueue keeps the material's render queue just below the NGUI panel's starting queue. The
 * material copy made on the first load belongs to this component, and OnDestroy destroys it
 * together with its texture.
 */
using UnityEngine;
using Cross;

public class ResourcesBytesLoader : MonoBehaviour
{
    public bool init = false;

    public string assetName;

    public Material material;

    public UIPanel uiPanel;

    [SerializeField]
    private Renderer _renderer;

    private Material _instancedMaterial;

    void Start()
    {
        if( init )
        {
            init = false;
            Set( assetName );
        }
    }

    void Update()
    {
        UpdateQueue();
    }

    public void Set( string name )
    {
        assetName = name;
        TextAsset text = Resources.Load( name, typeof(TextAsset), true ) as TextAsset;

        if( text != null )
        {
            Renderer r = gameObject.GetComponent<Renderer>();

            if( r != null )
            {
                //メモリリーク防止
                if( r.sharedMaterial != null && r.sharedMaterial.mainTexture != null )
                {
                    // The texture being replaced is destroyed before the one from ToTexture2D is
                    // assigned.
                    Destroy( r.sharedMaterial.mainTexture );
                }

                //初回ロード
                if( r.sharedMaterial == null )
                {
                    // Material is copied only when the renderer has none, so texture changes go to
                    // the copy and not to the shared asset.
                    _instancedMaterial = GameObject.Instantiate( material );
                    r.sharedMaterial = _instancedMaterial;
                }
                r.sharedMaterial.mainTexture = text.ToTexture2D(FilterMode.Bilinear);
                gameObject.SetActive( true );
            }
        }
        else
        {
            gameObject.SetActive( false );
        }
    }

    void UpdateQueue()
    {
        if( _renderer == null ) _renderer = GetComponent<Renderer>();
        // A panel starting at 3100 gives this renderer 3099, so it draws before that panel; a
        // starting queue of 3000 leaves the material unchanged.
        if( _renderer == null || _renderer.sharedMaterial == null || uiPanel == null || uiPanel.startingRenderQueue == 3000 ) return;
        _renderer.sharedMaterial.renderQueue = uiPanel.startingRenderQueue - 1;
    }

    void OnDestroy()
    {
        if( _instancedMaterial != null )
        {
            if( _instancedMaterial.mainTexture != null ) Destroy( _instancedMaterial.mainTexture );
            Destroy( _instancedMaterial );
            _instancedMaterial = null;
        }
    }

}
