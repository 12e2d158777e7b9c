/*
 * Shows a three-step control tutorial, one panel at a time. Holding Tab for holdTimeToFadeTAB
 * seconds fades the Tab panel. Any W, A, S or D press then fades the movement panel. Holding Space
 * while a pickable-layer collider is inside this object's trigger fades the last panel. Each step
 * sets its flag when its fade starts, so it fires once, and the next panel is only activated from
 * the fade's completion callback. All three panels need a CanvasGroup for the shared FadeOut
 * coroutine.
 */
using UnityEngine;

using System.Collections;


public class ControlTutorial : MonoBehaviour
{
    public GameObject TABInstruction;  
    public GameObject WASDInstructions;    
    public GameObject SPACEBARInstructions;   
    public float holdTimeToFadeTAB = 1.0f;    
    public float fadeDuration = 1.0f;           
    public LayerMask pickableLayer;  

    /// <summary>
    /// Accumulates over separate presses and is never reset, so two 0.6 s holds reach the default
    /// 1.0 s threshold.
    /// </summary>
    private float tabHoldTime = 0f;       
    private bool hasHeldTAB = false;            
    private bool hasMovedWASD = false;          
    private bool hasPickedUp = false;           

    private CanvasGroup tabCanvasGroup;        
    private CanvasGroup wasdCanvasGroup;     
    private CanvasGroup spacebarCanvasGroup;     

    void Start()
    {
        
        tabCanvasGroup = TABInstruction.GetComponent<CanvasGroup>();
        wasdCanvasGroup = WASDInstructions.GetComponent<CanvasGroup>();
        spacebarCanvasGroup = SPACEBARInstructions.GetComponent<CanvasGroup>();

        TABInstruction.SetActive(true);
        WASDInstructions.SetActive(false);
        SPACEBARInstructions.SetActive(false);
    }

    /// <summary>
    /// The space bar step is handled in OnTriggerStay rather than here.
    /// </summary>
    void Update()
    {
       
        HandleTABInstruction();
        HandleWASDInstruction();
       
    }

    private void HandleTABInstruction()
    {
        if (!hasHeldTAB && Input.GetKey(KeyCode.Tab))
        {
            tabHoldTime += Time.deltaTime;

            if (tabHoldTime >= holdTimeToFadeTAB)
            {
                hasHeldTAB = true; 
                StartCoroutine(FadeOut(tabCanvasGroup, TABInstruction, () =>
                {
                    WASDInstructions.SetActive(true); 
                }));
            }
        }
    }

    private void HandleWASDInstruction()
    {
        
        // hasHeldTAB is set when the Tab fade starts, not when it ends, so a key press during that
        // fade already counts.
        if (hasHeldTAB && !hasMovedWASD)
        {
            if (Input.GetKeyDown(KeyCode.W) || Input.GetKeyDown(KeyCode.A) ||
                Input.GetKeyDown(KeyCode.S) || Input.GetKeyDown(KeyCode.D))
            {
                hasMovedWASD = true; 
                StartCoroutine(FadeOut(wasdCanvasGroup, WASDInstructions, () =>
                {
                    SPACEBARInstructions.SetActive(true); 
                }));
            }
        }
    }

    private IEnumerator FadeOut(CanvasGroup canvasGroup, GameObject instructionObject, System.Action onComplete = null)
    {
        float elapsedTime = 0f;

        // Example: fadeDuration 1 at 60 fps takes about 60 frames, with alpha dropping by roughly
        // 0.017 per frame; a duration of 0 skips the loop entirely.
        while (elapsedTime < fadeDuration)
        {
            canvasGroup.alpha = Mathf.Lerp(1f, 0f, elapsedTime / fadeDuration);
            elapsedTime += Time.deltaTime;
            yield return null;
        }

        // The loop exits before the lerp reaches 0, so the alpha is set to its end value here
        // before the panel is hidden.
        canvasGroup.alpha = 0f; 
        instructionObject.SetActive(false);
        onComplete?.Invoke();
    }

   
    private void OnTriggerStay(Collider other)
    {
        // Tests the other collider's layer bit against the mask: layer 8 gives 1 << 8 = 256, which
        // must be set in pickableLayer.
        if (hasMovedWASD && !hasPickedUp && (pickableLayer.value & (1 << other.gameObject.layer)) != 0)
        {
            // Space counts while it is held in any physics step with the pickable inside this
            // trigger.
            if (Input.GetKey(KeyCode.Space))
            {
                hasPickedUp = true;
                StartCoroutine(FadeOut(spacebarCanvasGroup, SPACEBARInstructions));
            }
        }
    }
}
