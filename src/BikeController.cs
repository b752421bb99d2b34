/*
 * Scene-side bike object that plays the bike's sprite animation and starts the music clip set in
 * openingClip. On a crash it throws the rider off and hides and freezes the bike. It also reacts
 * to trigger colliders by showing guide hints or reporting the finish line through onFinish.
 */
using UnityEngine;
using UnityEngine.Events;

public class BikeController : MonoBehaviour {

	public float maxPower;
	public float maxAcceleration;
	public float maxBreaking;

	public Transform bodyTFM;
	public Transform frontWheelTFM;
	public Transform backWheelTFM;

	public Rigidbody2D man;
	public UnityAction onFinish;
	private TweenSprite bikeAni;
	public string openingClip = "movebgm";
	public float c = 40f;
                          // Start is called before the first frame update
	void Start () {
		bikeAni = GetComponent<TweenSprite>();
	}
	public void PlayAudio()
    {
		AudioManager.PlayMusic(openingClip, true);
	}
	public void AniStart()
    {
		bikeAni.Play();
	}
	public void AniPause()
	{
		
		bikeAni.Pause();
	}
	public void AniResume()
	{
		bikeAni.Resume();
	}
	public void AniEnd()
	{
		bikeAni.Stop();
	}
	public void Crash()
    {
		// The rider is detached from the bike and launched with force (500,500) and a 360°/s spin.
		// Only the bike's own renderer is made transparent, and its Rigidbody2D stops simulating.
		man.gameObject.SetActive(true);
		man.transform.SetParent(null);
		man.AddForce(new Vector2(500, 500));
		man.angularVelocity = 360;
        GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0);
        GetComponent<Rigidbody2D>().simulated = false;
        bikeAni.Stop();
		
	}

	public void SetAlpha(float a)
    {

		// Includes the bike's own renderer as well as all child renderers, and keeps each color's
		// RGB.
		var renderers = GetComponentsInChildren<SpriteRenderer>();
		for (int i = 0, length = renderers.Length; i < length; i++)
		{
			Color c = renderers[i].color;
			c.a = a;
			renderers[i].color = c;
		}

	}
	/// <summary>
	/// Unity's Destroy takes effect at the end of the frame, so the components still exist during
	/// the rest of this frame.
	/// </summary>
	public void BodyClear()
    {
		Destroy(GetComponent<Rigidbody2D>());
		Destroy(GetComponent<Collider2D>());
	}

	private void OnTriggerEnter2D(Collider2D collision)
	{
		// Colliders named g2 and g3 open a guide hint and set Time.timeScale to 0. The game stays
		// paused until something sets the time scale back.
		switch (collision.name)
		{
			case "g2":
				UI.guidePanel.Show();
				UI.guidePanel.HideAll();
			    UI.guidePanel.guide4.SetActive(true);
				UI.guidePanel.hintText4.text = "倾斜手机调，整车身角度";
				Time.timeScale = 0;
				break;
			case "g3":
				UI.guidePanel.Show();
				UI.guidePanel.HideAll();
				UI.guidePanel.guide2.SetActive(true);
				UI.guidePanel.hintText2.text = "按左边屏幕刹车";
				Time.timeScale = 0;
				break;
			default:
				break;
		}

		// The Flag tag is checked apart from the name switch, so a named guide collider with this
		// tag also finishes the run.
		if (collision.CompareTag("Flag"))
		{
			onFinish?.Invoke();
			AniEnd();
		}
	}


}
