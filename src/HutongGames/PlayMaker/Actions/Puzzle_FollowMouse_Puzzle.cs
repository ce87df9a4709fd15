/*
 * PlayMaker action that drags the owner with the pointer. OnEnter moves it to depth zpos and
 * records the offset from pointer to object, so it does not jump onto the pointer; OnUpdate keeps
 * that offset each frame. While the object is within minDist of validPos in x and y, arrivedEvent
 * is sent every frame.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions {
    [ActionCategory("Puzzle")]
    public class Puzzle_FollowMouse_Puzzle : FsmStateAction {
        public FsmOwnerDefault owner;
        public FsmVector3 validPos;
        public FsmFloat minDist;
        public FsmFloat zpos;
        public FsmEvent arrivedEvent;





        private Vector3 _position;
        private Vector3 lastInput;
        private float _offset_x;
        private float _offset_y;
        private Vector3 _mouse_pos;
        private Transform _go;

        public override void OnEnter() {
            _go = Fsm.GetOwnerDefaultTarget(owner).transform;
            _position = _go.position;
            _position.z = zpos.Value;
            _go.position = _position;

            _mouse_pos = Camera.main.ScreenToWorldPoint(InputMT.mousePosition);

            _offset_x = _position.x - _mouse_pos.x;
            _offset_y = _position.y - _mouse_pos.y;
        }

        public override void OnUpdate() {
            _mouse_pos = Camera.main.ScreenToWorldPoint(InputMT.mousePosition);

            _position.x = _mouse_pos.x + _offset_x;
            _position.y = _mouse_pos.y + _offset_y;
            _go.position = _position;

            if (checkPos())
                Fsm.Event(arrivedEvent);
        }


        public override void OnExit() {
        }

        bool checkPos() {
            Vector2 a = _go.position;
            Vector2 b = validPos.Value;

            // Comparing squared values avoids a square root; e.g. minDist 10 matches when dx
            // squared plus dy squared is under 100.
            if (Vector2.SqrMagnitude(a - b) < minDist.Value * minDist.Value)
                return true;
            else
                return false;
        }
    }
}
