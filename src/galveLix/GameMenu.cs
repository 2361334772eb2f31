/*
 * Holds the in-race UI. Awake looks up the pause panel, the two toasts and the three result
 * widgets under the Panel child and sets their starting visibility. Start instantiates the
 * paparazzo prefab in a hidden state. Other code reaches all of these through the read-only
 * properties.
 */
using UnityEngine;

namespace galveLix
{
	public class GameMenu : MonoBehaviour
	{
		public PaparazzoController paparazzoPrefab;

		private PaparazzoController _paparazzo;
		private TutorialToast _tutorialToast;
		private NotificationToast _notificationToast;
		private PausePanel _pausePanel;
		private ResultBanner _resultBanner;
		private ResultProfit _resultProfit;
		private ResultTable _resultTable;

		public PaparazzoController paparazzo	{get{return(_paparazzo);}}

		public TutorialToast tutorialToast		{get{return(_tutorialToast);}}

		public NotificationToast notificationToast	{get{return(_notificationToast);}}

		public PausePanel pausePanel			{get{return(_pausePanel);}}

		public ResultBanner resultBanner		{get{return(_resultBanner);}}

		public ResultProfit resultProfit 		{get{return(_resultProfit);}}

		public ResultTable resultTable 			{get{return(_resultTable);}}

		#region MONO
		public void Awake()
		{
			// The paths are fixed. A missing child makes Find return null and the GetComponent
			// call throw, so any renaming in the scene must be mirrored here.
			_pausePanel=transform.Find("Panel/PausePanel").GetComponent<PausePanel>();
			_tutorialToast=transform.Find("Panel/TutorialToast").GetComponent<TutorialToast>();
			_notificationToast=transform.Find("Panel/NotificationToast").GetComponent<NotificationToast>();
			_resultBanner=transform.Find("Panel/ResultBanner").GetComponent<ResultBanner>();
			_resultProfit=transform.Find("Panel/ResultProfit").GetComponent<ResultProfit>();
			_resultTable=transform.Find("Panel/ResultTable").GetComponent<ResultTable>();

			// Only the pause panel starts active, so its Start runs and the opening countdown
			// begins. The result widgets stay hidden until other code activates them, and their
			// own Start runs only at that point.
			_pausePanel.gameObject.SetActive(true);
			_tutorialToast.gameObject.SetActive(false);
			_notificationToast.gameObject.SetActive(false);
			_resultBanner.gameObject.SetActive(false);
			_resultProfit.gameObject.SetActive(false);
			_resultTable.gameObject.SetActive(false);
		}

		public void Start()
		{
			// The paparazzo is created in Start, so the paparazzo property is null until this
			// Start has run.
			_paparazzo=Instantiate(paparazzoPrefab);
			_paparazzo.gameObject.SetActive(false);
		}
		#endregion
	}
}
