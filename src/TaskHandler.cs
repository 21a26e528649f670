/*
 * Runs the tutorial's child Task components in hierarchy order and starts the first one in Start.
 * GoToNextTask ends the current task and starts the next one. When the current task is marked
 * LastTask, it instead shows a loading screen, marks the level won and returns to the menu half a
 * second later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TaskHandler : MonoBehaviour
{
    public static TaskHandler instance;
    public Button continueButton;
    public Canvas AbilityCanvas;
    public LevelData levelData;

    [Header("Spawn Loading Screen when Level finished")]
    public GameObject loadingScreen;

    private Task[] tasks;
    private int currenTask;
    private SceneLoadManager sceneLoadManager;

    private void Awake()
    {
        instance = this;
    }

    private void Start()
    {
        sceneLoadManager = GetComponent<SceneLoadManager>();
        // The hierarchy sets the order, and task 0 starts immediately.
        tasks = GetComponentsInChildren<Task>();
        tasks[currenTask].StartTask();
        AbilityCanvas.enabled = false;

    }

    public void GoToNextTask()
    {
        tasks[currenTask].EndTask();

        if (tasks[currenTask].LastTask)
        {
            StartCoroutine(EndLevel());
            return;
        }
        // Moving past the end of the array is avoided only by giving the final task LastTask.
        currenTask = currenTask + 1;
        tasks[currenTask].StartTask();
    }

    IEnumerator EndLevel()
    {
        Instantiate(loadingScreen);
        levelData.UnlockLevel();
        yield return new WaitForSeconds(0.5f);
        sceneLoadManager.LoadMenu();

    }
}
