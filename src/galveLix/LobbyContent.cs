/*
 * Lobby menu content whose button clicks are filtered through an InputInvalidator component on the
 * same object. Update calls invalidateInputAction every frame. Each handler returns early when
 * invalidateEvent reports false, so only accepted clicks play the sound and act. Sign-out raises
 * the inherited close event, which an owning panel can use to switch views.
 */
namespace galveLix 
{   
    using branoren;

    using UnityEngine;
    using System;

    public class LobbyContent : Content
    {
		InputInvalidator _inputInvalidator;

        string mStatusMsg;

		bool processed;
		
        //--------------------------------------
        // Methods
        //--------------------------------------

        public void quickGameButtonClick()
        {
			// Checked before anything else, so a rejected click plays no sound and writes no
			// trace.
			if (_inputInvalidator.invalidateEvent() == false)
				return;
            SoundPlayer.instance.play("ButtonClick");
            Console.trace("quickGameButtonClick()");
        }

        public void inviteButtonClick()
        {
			if (_inputInvalidator.invalidateEvent() == false)
				return;
            SoundPlayer.instance.play("ButtonClick");
            Console.trace("inviteButtonClick()");
        }

        public void inboxButtonClick()
        {
			if (_inputInvalidator.invalidateEvent() == false)
				return;
            SoundPlayer.instance.play("ButtonClick");
            Console.trace("inboxButtonClick()");
        }

        public void signOutButtonClick()
        {
			if (_inputInvalidator.invalidateEvent() == false)
				return;
            SoundPlayer.instance.play("ButtonClick");
            Console.trace("signOutButtonClick()");

			// The null check covers the case where no panel has subscribed to the close event.
			if (onCloseEvent != null)
				onCloseEvent();
        }

        //--------------------------------------
        // Mandatory Methods
        //--------------------------------------
        
        private void Awake()
        {
			_inputInvalidator = GetComponent<InputInvalidator>();
        }

        private void Update()
        {
			_inputInvalidator.invalidateInputAction();
        }
    }
}
