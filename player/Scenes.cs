/*
 * The scenes' contents, as the editor would have laid them out: only the objects, components and
 * Inspector values that the scripts read, with blank placeholder art and silent clips.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	public static void Register()
	{
		// Every bridge message is echoed to the host output with a "[message]" prefix.
		WP8Bridge.OnShowMessage += message => Host.Print( "[message] " + message );
		Host.AddScene( "Preloader", Preloader );
		Host.AddScene( "Intro", Intro );
		Host.AddScene( "LevelSelection", LevelSelection );
		Host.AddScene( "Game", Game );
		Host.AddScene( "LevelEnd", LevelEnd );
		Host.AddScene( "Tutorial", Tutorial );
		Host.AddScene( "Gallery", Gallery );
	}

	/// <summary>
	/// The parent is set before SetActive. Passing false creates the object hidden.
	/// </summary>
	static GameObject Obj( string name, Transform parent = null, bool active = true )
	{
		var go = new GameObject( name );
		if( parent != null )
			go.transform.parent = parent;
		go.SetActive( active );
		return go;
	}

	static T Add<T>( string name, Transform parent = null, bool active = true ) where T : Component, new()
	{
		return Obj( name, parent, active ).AddComponent<T>();
	}

	/// <summary>
	/// Art and Data load from the Art/ and Data/ resource folders. Clip makes a new clip that has
	/// only its name set.
	/// </summary>
	static Sprite Art( string name ) { return Resources.Load<Sprite>( "Art/" + name ); }
	static AudioClip Clip( string name ) { return new AudioClip { name = name }; }
	static TextAsset Data( string name ) { return Resources.Load<TextAsset>( "Data/" + name ); }

	static Text Label( string name, Transform parent, string text = "" )
	{
		Text t = Add<Text>( name, parent );
		t.text = text;
		return t;
	}

	/// <summary>A UI button whose click does what its Inspector listener did.</summary>
	static UnityEngine.UI.Button Tap( string name, Transform parent, Action click, bool active = true )
	{
		var b = Add<UnityEngine.UI.Button>( name, parent, active );
		if( click != null )
			b.onClick.AddListener( () => click() );
		return b;
	}

	/// <summary>The Share button and the share screen that it opens: three shares and a close.</summary>
	static void Social( Component script, Transform parent, out GameObject sharing, out GameObject social )
	{
		// Share sends "OpenSocial" to the given script's object. Each share button's name is also
		// the message it sends, and the foreach variable is captured per pass.
		sharing = Tap( "Share", parent, () => script.SendMessage( "OpenSocial" ) ).gameObject;
		social = Obj( "Social", parent, false );
		foreach( string share in new[] { "ShareFB", "ShareTwitter", "ShareEmail", "CloseSocial" } )
			Tap( share, social.transform, () => script.SendMessage( share ) );
	}

	/// <summary>A store's price labels, from the given product on, each filled in by MyCurrencyValue.</summary>
	static void Prices( Transform store, int first )
	{
		string[] prices = { "AllLevels", "NoAds", "Hints10", "Hints40" };
		// The index i chooses both the label name and the value cast to
		// MyCurrencyValue.allPurchase. For example, i = 2 gives Hints10Price with value 2.
		for( int i = first; i < 4; i++ )
			Label( prices[i] + "Price", store ).gameObject.AddComponent<MyCurrencyValue>().myValue = (MyCurrencyValue.allPurchase)i;
	}

	static SpriteRenderer Sprite( string name, Transform parent, string art = null, bool active = true )
	{
		var r = Add<SpriteRenderer>( name, parent, active );
		// A null art name leaves the sprite empty instead of loading anything.
		r.sprite = art == null ? null : Art( art );
		return r;
	}

	static void Preloader()
	{
		var p = Add<global::Preloader>( "Preloader" );
		p.itemData = Data( "Items" );
		p.levelDataEnglish = Data( "Levels_English" );
		p.levelDataFrench = Data( "Levels_French" );
		p.levelDataItalian = Data( "Levels_Italian" );
		p.levelDataGerman = Data( "Levels_German" );
		p.levelDataSpanish = Data( "Levels_Spanish" );
		Sprite( "Splash", null, "Splash" );

		// The ad, audio, analytics, notification and promo-cache managers are all root objects in
		// the preloader scene.
		Add<AdManager>( "AdManager" );
		var audio = Obj( "AudioManager" );
		audio.AddComponent<AudioSource>();
		audio.AddComponent<AudioManager>();
		Add<AudioSource>( "Music", audio.transform );
		Add<FlurryManager>( "FlurryManager" );
		Add<NotificationOffline>( "NotificationOffline" );
		Add<Inters_YoyoImageCache>( "Inters_YoyoImageCache" );
	}

	/// <summary>The start screen: Play, the sign-in button with its purchase buttons, the sound switch.</summary>
	static void Intro()
	{
		Transform canvas = Obj( "Intro" ).transform;
		Sprite( "Background", canvas, "IntroBG" );
		// Play loads LevelSelection by name.
		Tap( "Play", canvas, () => Application.LoadLevel( "LevelSelection" ) );
		SignIn( canvas );
		SoundSwitch( canvas );
	}

	static void SignIn( Transform parent )
	{
		var go = Obj( "SignIn", parent );
		go.AddComponent<Image>();
		// The sign-in object's own Button calls Authenticate directly. Restore and Products are
		// siblings in the parent, not children of this object.
		var auth = go.AddComponent<AuthenticateButton>();
		auth.signInSprite = Art( "SignIn" );
		auth.signOutSprite = Art( "SignOut" );
		auth.emailData = go.AddComponent<SendEmailData>();
		go.AddComponent<UnityEngine.UI.Button>().onClick.AddListener( auth.Authenticate );
		Tap( "Restore", parent, auth.RestorePurchase );
		Tap( "Products", parent, auth.QueryProducts );
	}

	static void SoundSwitch( Transform parent )
	{
		var go = Tap( "Sound", parent, null ).gameObject;
		// The click sends "FlipSound" by message, so it reaches whichever component on the object
		// has that method, including SoundManager, which is added after this line.
		go.GetComponent<UnityEngine.UI.Button>().onClick.AddListener( () => go.SendMessage( "FlipSound" ) );
		Add<Image>( "SoundOn", go.transform ).sprite = Art( "SoundOn" );
		Add<Image>( "SoundOff", go.transform ).sprite = Art( "SoundOff" );
		go.AddComponent<SoundManager>();
	}

}
