/*
 * One tutorial step polled each frame: after a half-second delay it checks input for its type, and
 * when it passes it sets taskStatus to 1 and invokes OnCompleteTask.
 */
using UnityEngine;

public class TutTask {
    public string imageTut;
    public string tutMessage;
    public int taskStatus;
    public System.Action OnCompleteTask;
    public TutTaskType type;

    float taskDelayCountDown = 0.5f;
    public void TaskUpdate(){

        if(taskDelayCountDown > 0){
            // The delay uses scaled frame time, so it counts down only while Time.deltaTime
            // advances.
            taskDelayCountDown -= Time.deltaTime;
            return;
        }

        bool isPass = false;
        switch (type)
        {
            // Only CLICK_AT_POINT can pass; other types never complete.
            case TutTaskType.CLICK_AT_POINT:
                if(GM.Controller.PlayerActions.Attack1)
                    isPass = true;
                break;
        }

        if(isPass){
           taskStatus = 1;
           if(OnCompleteTask != null){
               OnCompleteTask();
           }
        }

    }
}
