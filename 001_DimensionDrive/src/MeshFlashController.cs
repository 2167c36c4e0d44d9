/*
 * Flashes a mesh by clearing and restoring the main texture of its renderers in 0.03-second steps
 * until elapsed passes 0.1. Awake caches each renderer's original texture. OnSetNullMat and
 * OnSetRegularMat schedule each other through Timer coroutines, and OnReset stops them and
 * restores the cached textures.
 */
using ObdaRex;
using UnityEngine;

public class MeshFlashController : TAGameObject
{
	private const float TOTAL_TIME = 0.1f;
    private const float FLASH_TIME = 0.03f;

    [SerializeField] private Renderer[] renderers;
    private Texture[] originalTextures;

    private float elapsed = 0f;

    void Awake()
    {
        if (renderers == null || renderers.Length == 0)
        {
            renderers = this.gameObject.GetComponentsInChildren<Renderer>(true);
        }

        originalTextures = new Texture[renderers.Length];
        for (int i = 0; i < renderers.Length; i++)
        {
            // Reading material gives each renderer its own material instance, so texture swaps
            // leave shared materials untouched.
            originalTextures[i] = renderers[i].material.mainTexture;
        }

        elapsed = 0f;
		isActive = true;
    }

    public void OnReset()
    {
        StopAllCoroutines();
        for (int i = 0; i < renderers.Length; i++)
        {
            renderers[i].material.mainTexture = originalTextures[i];
        }

        elapsed = 0f;
		isActive = false;
    }
	
	public void Initialize()
	{
		OnReset();
	}

    public void OnStartFlash()
    {
        // elapsed is zero only when no flash is running, so further calls during a flash are
        // ignored.
        if (gameObject.activeInHierarchy && elapsed == 0f)
        {
            elapsed = 0f;
			isActive = true;
			try {
				StartCoroutine(new Timer(FLASH_TIME,false, this.OnSetNullMat).Start());
			} catch {}
        }
    }

    void OnDisable()
    {
        // Restores the textures if the object is disabled mid-flash, and lets OnStartFlash run
        // again.
        OnReset();
    }

    public void OnSetRegularMat()
    {
        for (int i = 0; i < renderers.Length; i++)
        {
            renderers[i].material.mainTexture = originalTextures[i];
        }

        elapsed += FLASH_TIME;

        if (isActive)
        {
            StartCoroutine(new Timer(FLASH_TIME, false, this.OnSetNullMat).Start());
        }
        else
        {
            OnReset();
        }
    }

    private void OnSetNullMat()
    {
        for (int i = 0; i < renderers.Length; i++)
        {
            renderers[i].material.mainTexture = null;
        }

        elapsed += FLASH_TIME;
        // Trace: the blank steps land at 0.03 and 0.09. The blank step at 0.15 is the first above
        // 0.1, so it calls OnReset, which restores the textures.
        if (elapsed > TOTAL_TIME)
        {
            OnReset();
            return;
        }

        StartCoroutine(new Timer(FLASH_TIME, false, this.OnSetRegularMat).Start());
    }
}
