/*
 * Replaces the standard UI input module's per-frame processing so UI events can be switched off
 * through flags on InputNewManager. When mFalseUGUI is set, Process sends update, keyboard
 * navigation and submit or cancel events to the selected object, then handles touches and, when
 * there are none, the mouse. The move path keeps its own repeat-timing fields, and touch handling
 * reuses the base module's pointer helpers.
 */
using UnityEngine;
using FenteDor;

namespace UnityEngine.EventSystems
{
    [AddComponentMenu("Event/Custom Input Module")]
    public class CustomInputModule : StandaloneInputModule
    {
        protected CustomInputModule()
        {
        }

        #region Make the necessary funcs which are protected into presentation mode
        public override void Process()
        {
            // fallover to mouse events if touch is not supported
            // this could be configured dynamically, but for now demonstrate how to do both.
            if(!InputNewManager.Instance.mFalseUGUI)
            return;

            // CustomShouldIgnoreEventsOnNoFocus returns false for every OS family, so losing focus
            // never stops processing.
            if (!eventSystem.isFocused && CustomShouldIgnoreEventsOnNoFocus())
                return;

            bool usedEvent = SendUpdateEventToSelectedObject();

            if (eventSystem.sendNavigationEvents)
            {
                if (!usedEvent)
                    usedEvent |= SendMoveEventToSelectedObject();

                if (!usedEvent)
                    SendSubmitEventToSelectedObject();
            }
            // Short-circuit order matters: touches are processed only when mFalseMouse is set, and
            // the mouse only when there were no touches this frame and a mouse is present.
            if (InputNewManager.Instance.mFalseMouse && !CustomProcessTouchEvents() && input.mousePresent)
                ProcessMouseEvent();
        }

        private bool CustomProcessTouchEvents()
        {
            for (int i = 0; i < input.touchCount; ++i)
            {
                Touch touch = input.GetTouch(i);

                // Indirect touches are skipped here, yet they still count toward the touch total
                // that suppresses the mouse.
                if (touch.type == UnityEngine.TouchType.Indirect)
                    continue;

                bool released;
                bool pressed;
                var pointer = GetTouchPointerEventData(touch, out pressed, out released);

                ProcessTouchPress(pointer, pressed, released);

                // A released touch gets its press-up handling first, then its pointer data is
                // dropped so the next touch with that finger id starts fresh.
                if (!released)
                {
                    ProcessMove(pointer);
                    ProcessDrag(pointer);
                }
                else {
                    RemovePointerData(pointer);
                }
            }
            return input.touchCount > 0;
        }

        private bool CustomShouldIgnoreEventsOnNoFocus()
        {
            switch (SystemInfo.operatingSystemFamily)
            {
                case OperatingSystemFamily.Windows:
                case OperatingSystemFamily.Linux:
                case OperatingSystemFamily.MacOSX:
                    return false;
                default:
                    return false;
            }
        }
        
		protected bool SendSubmitEventToSelectedObject()
		{
            if(!InputNewManager.Instance.mFalseUGUI)
                return false;

			if (eventSystem.currentSelectedGameObject == null)
				return false;

			var data = GetBaseEventData();
			// If submit and cancel both go down in one frame, both events reach the selected
			// object; the result reports whether either marked the data used.
			if (input.GetButtonDown(submitButton)&& InputNewManager.Instance.mFalseUGUI)
				ExecuteEvents.Execute(eventSystem.currentSelectedGameObject, data, ExecuteEvents.submitHandler);
            
			if (input.GetButtonDown(cancelButton))
				ExecuteEvents.Execute(eventSystem.currentSelectedGameObject, data, ExecuteEvents.cancelHandler);
			return data.used;
		}

        /// <summary>
        /// Together with the next two fields, tracks the last sent direction, how many moves were
        /// sent in a row and when, to throttle held input.
        /// </summary>
        private int m_ChildConsecutiveMoveCount;
        
        private Vector2 m_ChildLastMoveVector;

        private float m_ChildPrevActionTime;

        private Vector2 GetRawMoveVector()
        {
            // Reads the raw axes; on the frame an axis's button goes down, that axis's nonzero
            // component is snapped to -1 or 1.
            Vector2 move = Vector2.zero;
            move.x = input.GetAxisRaw(horizontalAxis);
            move.y = input.GetAxisRaw(verticalAxis);
            
            if (input.GetButtonDown(horizontalAxis))
            {
                if (move.x < 0)
                    move.x = -1f;
                if (move.x > 0)
                    move.x = 1f;
            }
            if (input.GetButtonDown(verticalAxis))
            {
                if (move.y < 0)
                    move.y = -1f;
                if (move.y > 0)
                    move.y = 1f;
            }
            return move;
        }
        
		/// <summary>
		/// Calculate and send a move event to the current selected object.
		/// </summary>
		/// <returns>If the move event was used by the selected object.</returns>
        protected bool SendMoveEventToSelectedObject()
        {
            if(!InputNewManager.Instance.mFalseUGUI)
                return false;

            float time = Time.unscaledTime;

            Vector2 movement = GetRawMoveVector();
            if (Mathf.Approximately(movement.x, 0f) && Mathf.Approximately(movement.y, 0f))
            {
                m_ChildConsecutiveMoveCount = 0;
                return false;
            }

            // If user pressed key again, always allow event
            bool allow = input.GetButtonDown(horizontalAxis) || input.GetButtonDown(verticalAxis);
            // Directions count as similar when their dot product is positive, that is, less than
            // 90 degrees apart.
            bool similarDir = (Vector2.Dot(movement, m_ChildLastMoveVector) > 0);
            // With repeatDelay at 0.5 and inputActionsPerSecond at 10, holding right sends one
            // move on the press, the second after more than 0.5 s, then one every 0.1 s; turning
            // by 90 degrees or more goes straight to the 0.1 s rate.
            if (!allow)
            {
                // Otherwise, user held down key or axis.
                // If direction didn't change at least 90 degrees, wait for delay before allowing consequtive event.
                if (similarDir && m_ChildConsecutiveMoveCount == 1)
                    allow = (time > m_ChildPrevActionTime + repeatDelay);
                // If direction changed at least 90 degree, or we already had the delay, repeat at repeat rate.
                else
                    allow = (time > m_ChildPrevActionTime + 1f / inputActionsPerSecond);
            }
            if (!allow)
                return false;

            // A vector shorter than the 0.6 dead zone gives MoveDirection.None, which resets the
            // run without sending anything.
            var axisEventData = GetAxisEventData(movement.x, movement.y, 0.6f);
            if (axisEventData.moveDir != MoveDirection.None)
            {
                ExecuteEvents.Execute(eventSystem.currentSelectedGameObject, axisEventData, ExecuteEvents.moveHandler);
                // A new direction restarts the count at one, so the next held repeat waits for the
                // full delay again.
                if (!similarDir)
                    m_ChildConsecutiveMoveCount = 0;
                m_ChildConsecutiveMoveCount++;
                m_ChildPrevActionTime = time;
                m_ChildLastMoveVector = movement;
            }
            else
            {
                m_ChildConsecutiveMoveCount = 0;
            }
            return axisEventData.used;
        }
        #endregion
    }
}
