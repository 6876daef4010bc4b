/*
 * Drives an unrolling settings panel by changing the sprite's clip rect y, which is 0.67 when
 * rolled up and 0 when fully shown. While doScrolling is set, Update steps y down by 0.1 after
 * each interval of more than 0.05s, or up by 0.1 after more than 0.03s, and spins the settings
 * icon. The music, sound and language buttons appear only when the scroll reaches 0. They are
 * hidden as soon as a roll-up starts.
 */
using UnityEngine;
public class PaperScrollerController : MonoBehaviour
{
	private tk2dClippedSprite paperScroller;
	private GameObject settingsButton;
	private GameObject settingsIco;
	private GameObject musicButton;
	private GameObject soundButton;
	private GameObject langButton;
	private bool scrolled;
	private bool doScrolling;
	private float scrollDelta;
	private float currentY;
	private void Start()
	{
		this.paperScroller = base.GetComponent<tk2dClippedSprite>();
		this.settingsButton = GameUtils.FindChild(base.gameObject, "settings");
		this.settingsIco = GameUtils.FindChild(this.settingsButton, "ico");
		this.musicButton = GameUtils.FindChild(base.gameObject, "music");
		this.soundButton = GameUtils.FindChild(base.gameObject, "sound");
		this.langButton = GameUtils.FindChild(base.gameObject, "lang");
		this.paperScroller.ClipRect = new Rect(0f, 0.67f, 1f, 1f);
		this.musicButton.SetActive(false);
		this.soundButton.SetActive(false);
		this.langButton.SetActive(false);
		this.scrolled = false;
	}
	/// <summary>
	/// Ignored while a scroll is already running. The current scrolled state decides the direction
	/// that Update takes.
	/// </summary>
	private void Scroll()
	{
		if (this.doScrolling)
		{
			return;
		}
		if (this.scrolled)
		{
			this.musicButton.SetActive(false);
			this.soundButton.SetActive(false);
			this.langButton.SetActive(false);
		}
		this.doScrolling = true;
	}
	private void Update()
	{
		if (!this.doScrolling)
		{
			return;
		}
		this.scrollDelta += Time.deltaTime;
		if (!this.scrolled)
		{
			this.settingsIco.transform.RotateAround(Vector3.back, 5f * Time.deltaTime);
			if (this.scrollDelta > 0.05f)
			{
				this.scrollDelta = 0f;
				this.currentY = this.paperScroller.ClipRect.y;
				// Going down from 0.67 gives 0.57, 0.47 and so on to 0.07. The next step, -0.03,
				// is clamped to 0, so the scroll takes seven steps.
				this.currentY -= 0.1f;
				if (this.currentY <= 0f)
				{
					this.currentY = 0f;
					this.doScrolling = false;
					this.scrolled = true;
					this.ScrolledDown();
				}
				this.paperScroller.ClipRect = new Rect(0f, this.currentY, 1f, 1f);
			}
		}
		else
		{
			this.settingsIco.transform.RotateAround(Vector3.forward, 7f * Time.deltaTime);
			if (this.scrollDelta > 0.03f)
			{
				this.scrollDelta = 0f;
				this.currentY = this.paperScroller.ClipRect.y;
				// Going up from 0 gives 0.1 through 0.6. The next step, 0.7, is clamped to 0.67.
				this.currentY += 0.1f;
				if (this.currentY >= 0.67f)
				{
					this.currentY = 0.67f;
					this.doScrolling = false;
					this.scrolled = false;
				}
				this.paperScroller.ClipRect = new Rect(0f, this.currentY, 1f, 1f);
			}
		}
	}
	private void ScrolledDown()
	{
		this.musicButton.SetActive(true);
		this.soundButton.SetActive(true);
		this.langButton.SetActive(true);
	}
}
