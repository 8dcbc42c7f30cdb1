/*
 * Runs a tutorial quest as a list of tasks stepped by index. Each update polls the current task,
 * and when its status reaches 1 the next task is loaded, until the index passes the end and
 * questStatus is set to 1.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using ObreBex;

public class TutQuest{
    public int questStatus;
    string questId;
    /// <summary>
    /// -1 means not started; Update does nothing until StartTutQuest sets it to 0.
    /// </summary>
    int taskIndex = -1;
    List<TutTask>lstTask;



    public void Init(){
        lstTask = new List<TutTask>();
    }

    public void StartTutQuest(string questId){
        this.questId = questId;

        Init();

        taskIndex = 0;
        LoadTask();
    }


    public void LoadTask(){
        TutTask curTask = lstTask[taskIndex];
        switch (curTask.type)
        {

            default:
                break;
        }

    }

    void NextTask(){
        taskIndex++;         

        if(taskIndex >= lstTask.Count)
            questStatus = 1; // quest is complete

        if(questStatus != 1)
            LoadTask();     
    }

    void Update(){

        if(taskIndex >= 0)
        {         
            lstTask[taskIndex].TaskUpdate();

            if(lstTask[taskIndex].taskStatus == 1){
                NextTask();
            }
        }
    }    
}
