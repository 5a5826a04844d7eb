/*
 * Keeps one-shot callbacks, one slot per event kind, shared through a singleton instance.
 * Registering stores an action and replaces any earlier one without calling it, and each Do method
 * calls the stored action once and then empties its slot. The global curtain also switches the
 * UGUIRoot stretched camera-space button and image on while a callback waits, so the curtain
 * catches clicks only then. Clear empties every slot and turns the curtain off again.
 */
using System;
using UnityEngine;
using UnityEngine.UI;


    public class EventCallbackManager : SingletonMonoBehaviour<EventCallbackManager>
    {
        public Action handleOnClickGlobalCurtain;
        public Action handleOnUndoEventByPressingDot;
        public Action handleOnUndoEventByClickingButton;
        public Action handleOnXMarkEvent;
        public Action handleOnOneSucceededStep;

        public delegate void VoidDelegate();
        public delegate void GenericDelegate<T>(T item1);
        public delegate void GenericDelegate<T1, T2>(T1 item1, T2 item2);

        /// <summary>
        /// Drops only the curtain callback and disables the curtain's button and image raycast, so
        /// clicks pass through it again.
        /// </summary>
        void ClearInternal()
        {
            handleOnClickGlobalCurtain = null;

            SingletonMonoBehaviour<UGUIRoot>.Instance.alwaysOnHandler.btnStretchedCameraSpace.interactable = false;
            SingletonMonoBehaviour<UGUIRoot>.Instance.alwaysOnHandler.sprStretchedCameraSpace.raycastTarget = false;
        }

        /// <summary>
        /// Enabling the raycast target and the button lets the full-screen curtain take the next
        /// click.
        /// </summary>
        public void RegisterGlobalCurtainClickEvent(Action action)
        {
            SingletonMonoBehaviour<UGUIRoot>.Instance.alwaysOnHandler.btnStretchedCameraSpace.interactable = true;
            SingletonMonoBehaviour<UGUIRoot>.Instance.alwaysOnHandler.sprStretchedCameraSpace.raycastTarget = true;
            handleOnClickGlobalCurtain = action;
        }

        public void DoClickGlobalCurtain()
        {
            // The slot is emptied after the call, so an action that registers a new curtain
            // callback from inside itself has that new one cleared here.
            if (handleOnClickGlobalCurtain != null)
            {
                handleOnClickGlobalCurtain();
                handleOnClickGlobalCurtain = null;
            }

            // The curtain is turned off even when no callback was stored, so one click always
            // closes it.
            SingletonMonoBehaviour<UGUIRoot>.Instance.alwaysOnHandler.btnStretchedCameraSpace.interactable = false;
            SingletonMonoBehaviour<UGUIRoot>.Instance.alwaysOnHandler.sprStretchedCameraSpace.raycastTarget = false;
        }

        /// <summary>
        /// Resets the four game-event slots first, then the curtain through ClearInternal.
        /// </summary>
        public void Clear()
        {
            handleOnUndoEventByPressingDot = null;
            handleOnUndoEventByClickingButton = null;
            handleOnXMarkEvent = null;
            handleOnOneSucceededStep = null;
            ClearInternal();
        }

        public void RegisterUndoEventByPressingDot(Action action)
        {
            handleOnUndoEventByPressingDot = action;
        }

        /// <summary>
        /// Fires at most once per registration: a second call without a new registration does
        /// nothing.
        /// </summary>
        public void DoUndoEventByPressingDot()
        {
            if (handleOnUndoEventByPressingDot != null)
            {
                handleOnUndoEventByPressingDot();
                handleOnUndoEventByPressingDot = null;
            }
        }

        public void RegisterUndoEventByClickingButton(Action action)
        {
            handleOnUndoEventByClickingButton = action;
        }

        public void DoUndoEventByClickingButton()
        {
            if (handleOnUndoEventByClickingButton != null)
            {
                handleOnUndoEventByClickingButton();
                handleOnUndoEventByClickingButton = null;
            }
        }

        public void RegisterFirstShowingXMarkEvent(Action action)
        {
            handleOnXMarkEvent = action;
        }

        /// <summary>
        /// Same one-shot pattern; the slot holds one action, so a later registration replaces an
        /// unfired one.
        /// </summary>
        public void DoFirstShowingXMarkEvent()
        {
            if (handleOnXMarkEvent != null)
            {
                handleOnXMarkEvent();
                handleOnXMarkEvent = null;
            }
        }

        public void RegisterPuzzleOneSucceededStepEvent(Action action)
        {
            handleOnOneSucceededStep = action;
        }

        public void DoPuzzleOneStepEvent()
        {
            if (handleOnOneSucceededStep != null)
            {
                handleOnOneSucceededStep();
                handleOnOneSucceededStep = null;
            }
        }
    }
