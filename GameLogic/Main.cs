/*
 * A Unity component that drives the game. On Start it builds the shared data from the
 * streaming-assets folder and creates the state machine, then forwards each frame's Update delta
 * time and each OnGUI call to it.
 */
using DataBaseLib;
using UnityEngine;

namespace GameLogic
{
    public class Main : MonoBehaviour
    {
        public StateMachine StateMachine;

        public void Start()
        {
            var stateMachineData = new StateMachineData(new SystemResourceLoader(Application.streamingAssetsPath + "/"));
            StateMachine = new StateMachine(stateMachineData);
        }

        public void Update()
        {
            StateMachine.OnUpdate(Time.deltaTime);
        }

        public void OnGUI()
        {
            StateMachine.OnGui();
        }
    }
}
