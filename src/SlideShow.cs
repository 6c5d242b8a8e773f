/*
 * Cycles GUITexture slides centred on the object, showing the next slide once more than changeTime
 * seconds have passed and wrapping to slide 0 after the last.
 */
using UnityEngine;

public class SlideShow : MonoBehaviour
{
	public Texture2D[] slides;

	private int currentSlide;

	public float changeTime = 10f;

	/// <summary>
	/// Starting at 1 shortens the first wait: with changeTime 10, slide 1 appears after about 9
	/// seconds.
	/// </summary>
	private float timeSinceLast = 1f;

	private void Start()
	{
		base.guiTexture.texture = this.slides[this.currentSlide];
		// The negative half-size offset centres the image; a 512×256 slide gets an inset of (-256,
		// -128, 512, 256).
		base.guiTexture.pixelInset = new Rect(-this.slides[this.currentSlide].width / 2, -this.slides[this.currentSlide].height / 2, this.slides[this.currentSlide].width, this.slides[this.currentSlide].height);
		this.currentSlide++;
	}

	private void Update()
	{
		if (this.timeSinceLast > this.changeTime && this.currentSlide < this.slides.Length)
		{
			base.guiTexture.texture = this.slides[this.currentSlide];
			base.guiTexture.pixelInset = new Rect(-this.slides[this.currentSlide].width / 2, -this.slides[this.currentSlide].height / 2, this.slides[this.currentSlide].width, this.slides[this.currentSlide].height);
			this.timeSinceLast = 0f;
			this.currentSlide++;
		}
		this.timeSinceLast += Time.deltaTime;
		if (this.currentSlide == this.slides.Length)
		{
			this.currentSlide = 0;
		}
	}
}
