/*
 * A click opens the FBLogin prompt and reports to analytics. When login completes, the view hides
 * itself if logged in and stays shown otherwise.
 */
using UnityEngine;
using UnityEngine.UI;
using galveLix;

public class FacebookView : MonoBehaviour
{
	public Button button;
	public void Start()
	{
		button.onClick.AddListener(() => { onPressButton(); });
	}

	void onPressButton()
	{
		FBLogin.PromptForLogin(loginCompleteCallback);
		AnalyticsDecorator.instance.facebookLogin();
		SoundPlayer.instance.play( "ButtonClick" );
	}

	void loginCompleteCallback()
	{
		Console.trace( "FacebookView::loginCompleteCallback(): " + FBLogin.isLoggedIn );

		gameObject.SetActive( !FBLogin.isLoggedIn );
	}
}
