/*
 * Shows one child object instantiated from the Resources prefab named after the current state. The
 * child is swapped when a matching message arrives, and the object returns to the base state after
 * stateDuration. stateSwitchMessages and stateNames are parallel arrays: the message at index i
 * selects the state at index i. Each swap deletes the previous child and resets the timer.
 */
using UnityEngine;

//создает различные объекты с анимацией и тд в зависимости от состояния данного

public class ObjectStates : ObjBase
{
    public string baseStateName;
    public string[] stateNames;

    public float   stateDuration = 1; //длительность состояния (если задано, то произойдет возврат к исходному)

    public string[] stateSwitchMessages;

    GameObject state;
    string currentStateName;
    float dTime;




    // Use this for initialization
    void Start()
    {
        // Any existing first child is deleted before the base state is created.
        if (transform.childCount > 0)
            state = transform.GetChild(0).gameObject;
        if (state != null)
            deleteState(state);

        state = getState(baseStateName);
        currentStateName = baseStateName;
    }





    // Update is called once per frame
    void Update()
    {
        dTime += Time.deltaTime;

        // The base state never times out; any other state reverts to the base state once dTime
        // reaches stateDuration.
        if (currentStateName != baseStateName)
        {
            if (dTime >= stateDuration)
            {
                updateState(baseStateName);
            }
        }
    }





    ///получили сообщение о изменении состояния
    protected override void CatchMessage(string message)
    {
        string newState = null;
        // The loop runs to the end, so when a message appears twice the later index wins.
        // stateNames must be at least as long as stateSwitchMessages.
        for (int i = 0; i < stateSwitchMessages.Length; i++)
        {
            if (stateSwitchMessages[i] == message)
                newState = stateNames[i];
        }
        if (newState != null)
        {
            updateState(newState);
        }
    }






    void updateState(string stateName)
    {
        deleteState(state);
        state = getState(stateName);
        currentStateName = stateName;
        dTime = 0;
    }






    GameObject getState(string stateName)
    {
        GameObject state = null;
        // If no prefab of that name loads, state stays null and nothing is shown until the next
        // switch.
        var prefab = Resources.Load(stateName) as GameObject;

        if (prefab != null)
        {
            state = Instantiate(prefab, this.transform.position, this.transform.rotation);
            state.transform.parent = this.gameObject.transform;
        }
        return state;
    }

    void deleteState(GameObject obj)
    {
        ObjBase.Delete(obj);
    }



}
