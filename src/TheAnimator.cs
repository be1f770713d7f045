/*
 * Animates a character by swapping textures on its renderer, one frame per timer step. switchAnim
 * changes the state, resets the frame and restarts the timer. animateTimer advances the frame,
 * draws the texture for the current state, then waits a multiple of animationSpeed that depends on
 * the state and character class before starting a new copy of itself. While the pause menu is
 * showing, frames do not advance. Looping states wrap back to frame 0, while wash and squat fall
 * back to idle.
 */
using System.Collections;
using UnityEngine;

public class TheAnimator : MonoBehaviour
{
	public enum animStates
	{
		STATE_IDLE,
		STATE_WALK,
		STATE_SLEEP,
		STATE_WASH,
		STATE_SQUAT,
		STATE_GUITAR,
		STATE_GUITAR_PLAY,
		STATE_COLD
	}

	public Texture[] idleTextures;
	public Texture[] walkTextures;
	public Texture[] sleepTextures;
	public Texture[] washTextures;
	public Texture[] squatTextures;
	public Texture[] guitarTextures;
	public Texture[] coldIdleTextures;
	public Texture[] papersTextures;
	/// <summary>
	/// The base delay in seconds between frames. For the tramp it is raised to at least 0.038 on
	/// every step.
	/// </summary>
	public float animationSpeed;
	public bool isTramp;
	private Renderer theRenderer;
	private int currentFrame;
	public animStates currentState;

	/// <summary>
	/// Caches the renderer and sets isTramp when a Tramp component shares this object. This runs
	/// only while no renderer is cached yet.
	/// </summary>
	private void Awake()
	{
		if (!theRenderer)
		{
			theRenderer = GetComponent<Renderer>();
			if (GetComponent<Tramp>())
			{
				isTramp = true;
			}
		}
	}

	/// <summary>
	/// Stops any running copy before starting the timer, so only one copy runs at a time.
	/// </summary>
	private void OnEnable()
	{
		StopCoroutine("animateTimer");
		StartCoroutine("animateTimer");
	}

	/// <summary>
	/// For the tramp outside scene index 3, idle becomes cold idle in winter when there is no
	/// winter coat and the tramp is not on the train. Asking for the current state does nothing, so
	/// repeated calls don't reset the frame. Guitar shows guitarTextures[1] at once; the timer then
	/// holds guitarTextures[0].
	/// </summary>
	public void switchAnim(animStates theState)
	{
		if (Application.loadedLevel != 3 && isTramp && theState == animStates.STATE_IDLE && GameManager.theGameManager.isWinter && InventoryManager.instance.GetItemCount(ITEM_TYPES.WINTERCOAT) < 1 && !Tramp.theTramp.isInTrain)
		{
			theState = animStates.STATE_COLD;
		}
		if (theState == currentState)
		{
			return;
		}
		if (theState == animStates.STATE_GUITAR)
		{
			this.theRenderer.material.mainTexture = guitarTextures[1];
		}
		currentFrame = 0;
		currentState = theState;
		StopAllCoroutines();
		StartCoroutine("animateTimer");
	}

	/// <summary>
	/// The frame counter is incremented before it is used. Idle with 4 textures shows 1, 2, 3, 0, 1
	/// and so on, because it wraps above Length-1. Sleep, guitar play and cold wrap at Length-1, so
	/// with 4 textures they cycle 1, 2, 0.
	/// </summary>
	private IEnumerator animateTimer()
	{
		while (true)
		{
			if (!PauseMenu.isShowing)
			{
				currentFrame++;
				switch (currentState)
				{
				case animStates.STATE_IDLE:
					if (currentFrame > idleTextures.Length - 1)
					{
						currentFrame = 0;
					}
					theRenderer.material.mainTexture = idleTextures[currentFrame];
					break;
				case animStates.STATE_WALK:
					if (currentFrame > walkTextures.Length - 1)
					{
						currentFrame = 0;
					}
					theRenderer.material.mainTexture = walkTextures[currentFrame];
					break;
				case animStates.STATE_SLEEP:
					if (currentFrame >= sleepTextures.Length - 1)
					{
						currentFrame = 0;
					}
					theRenderer.material.mainTexture = sleepTextures[currentFrame];
					break;
				// At the last index the state switches to idle, but that frame is still drawn if
				// it is not null. A null entry skips drawing and keeps the previous texture.
				case animStates.STATE_WASH:
					if (currentFrame >= washTextures.Length - 1)
					{
						currentState = animStates.STATE_IDLE;
					}
					if (washTextures[currentFrame] != null)
					{
						theRenderer.material.mainTexture = washTextures[currentFrame];
					}
					break;
				case animStates.STATE_SQUAT:
					if (currentFrame >= squatTextures.Length - 1)
					{
						currentState = animStates.STATE_IDLE;
					}
					if (squatTextures[currentFrame] != null)
					{
						theRenderer.material.mainTexture = squatTextures[currentFrame];
					}
					break;
				case animStates.STATE_GUITAR:
					theRenderer.material.mainTexture = guitarTextures[0];
					break;
				case animStates.STATE_GUITAR_PLAY:
					if (currentFrame >= guitarTextures.Length - 1)
					{
						currentFrame = 0;
					}
					theRenderer.material.mainTexture = guitarTextures[currentFrame];
					break;
				case animStates.STATE_COLD:
					if (currentFrame >= coldIdleTextures.Length - 1)
					{
						currentFrame = 0;
					}
					theRenderer.material.mainTexture = coldIdleTextures[currentFrame];
					break;
				}
				if (isTramp && animationSpeed < 0.038f)
				{
					animationSpeed = 0.038f;
				}
				// Delay multipliers are: idle 4.2, squat 1.45, sleep 13.8, wash 1 for three
				// classes and 1.3 otherwise, cold 4. Tramp walking uses a per-class multiplier,
				// and everything else uses 1. For example, idle at 0.05 waits 0.21 s per frame.
				if (currentState == animStates.STATE_IDLE)
				{
					yield return new WaitForSeconds(animationSpeed * 4.2f);
				}
				else if (currentState == animStates.STATE_SQUAT)
				{
					yield return new WaitForSeconds(animationSpeed * 1.45f);
				}
				else if (currentState == animStates.STATE_SLEEP)
				{
					yield return new WaitForSeconds(animationSpeed * 13.8f);
				}
				else if (currentState == animStates.STATE_WASH && (ProgressionManager.instance.currentCharacterClass == GameManager.CHARACTER_CLASS.MENTAL_ILLNESS || ProgressionManager.instance.currentCharacterClass == GameManager.CHARACTER_CLASS.ABANDONED || ProgressionManager.instance.currentCharacterClass == GameManager.CHARACTER_CLASS.ADDICT))
				{
					yield return new WaitForSeconds(animationSpeed * 1f);
				}
				else if (currentState == animStates.STATE_WASH)
				{
					yield return new WaitForSeconds(animationSpeed * 1.3f);
				}
				else if (currentState == animStates.STATE_COLD)
				{
					yield return new WaitForSeconds(animationSpeed * 4f);
				}
				else if (currentState == animStates.STATE_WALK && isTramp && ProgressionManager.instance && ProgressionManager.instance.currentCharacterClass == GameManager.CHARACTER_CLASS.POVERTY)
				{
					yield return new WaitForSeconds(animationSpeed * 1.25f);
				}
				else if (currentState == animStates.STATE_WALK && isTramp && ProgressionManager.instance && ProgressionManager.instance.currentCharacterClass == GameManager.CHARACTER_CLASS.ABANDONED)
				{
					yield return new WaitForSeconds(animationSpeed * 1.15f);
				}
				else if (currentState == animStates.STATE_WALK && isTramp && ProgressionManager.instance && ProgressionManager.instance.currentCharacterClass == GameManager.CHARACTER_CLASS.VETERAN)
				{
					yield return new WaitForSeconds(animationSpeed * 1.67f);
				}
				else if (currentState == animStates.STATE_WALK && isTramp && ProgressionManager.instance && ProgressionManager.instance.currentCharacterClass == GameManager.CHARACTER_CLASS.ADDICT)
				{
					yield return new WaitForSeconds(animationSpeed * 1.73f);
				}
				else
				{
					yield return new WaitForSeconds(animationSpeed);
				}
				// Each step starts a fresh copy by name and ends itself instead of looping.
				// Stopping by name in OnEnable, or StopAllCoroutines in switchAnim, therefore
				// reaches whichever copy is current.
				StartCoroutine("animateTimer");
				yield break;
			}
			// While paused, it waits one frame and checks again without advancing the frame.
			yield return null;
		}
	}
}
