/*
 * Drives the task and orbital buttons of the game panel. The task button is greyed or deleted when
 * there is no bonus city, and the orbital button is dimmed and its collider disabled while the
 * account has no orbital. Pulsing is done by adding a looping ObjectScale to a button.
 * checkOrbital runs every frame: it re-enables the orbital button when the account's orbital id
 * changes, and starts a pulse when a different orbital is available or the last repair value is
 * zero or below. A message equal to a button's onTapMessage stops that button's pulse.
 */
using UnityEngine;

//панель вывода информации о ходе игры
public class PanelControls : ObjBase
{
    /// <summary>
    /// This flag is static, so once the task message has been caught, the task button no longer
    /// pulses in any later panel. pulseOrbitalDo, by contrast, belongs to each panel instance.
    /// </summary>
    static bool pulseTask = true;
    bool pulseOrbitalDo = true;


    bool pulseOrbitalOn=false;
    string thisOrbitalId=null;

    GameObject btnTask;
    GameObject btnOrbital;

    string messageTask;
    string messageOrbital;

    // Use this for initialization
    void Start()
    {
        btnOrbital = this.findWithNameDeep("orbital");
        // Both buttons must carry a TouchObject; their tap messages are cached here for matching
        // in CatchMessage.
        messageOrbital = btnOrbital.GetComponent<TouchObject>().onTapMessage;

        btnTask = this.findWithNameDeep("task");
        messageTask = btnTask.GetComponent<TouchObject>().onTapMessage;

        if (TASK.getBonusCity() == null)
        {
            // With no bonus city, the task button is shown greyed out past level 3 and deleted at
            // level 3 or below.
            if (LEVELS.getLevelN() > 3)
                btnTask.GetComponent<SpriteTextureMap2D>().setPictureName("button3-off.png");
            else
                Delete(btnTask);
        }

        else if (pulseTask)
        {
            this.pulseButton(btnTask);
        }


        if (ACCOUNT.GetOrbitalId() == null)
        {
            // thisOrbitalId stays null here, so the first later checkOrbital call that sees an
            // orbital id re-enables the button.
            thisOrbitalId = ACCOUNT.GetOrbitalId();

            setAlfa(btnOrbital, 0.3f);
            btnOrbital.GetComponent<Collider>().enabled = false;
        }
        else
            checkOrbital();
    }

    void checkOrbital()
    {
        if (thisOrbitalId != ACCOUNT.GetOrbitalId())
        {
            thisOrbitalId = ACCOUNT.GetOrbitalId();

            setAlfa(btnOrbital, 1f);
            btnOrbital.GetComponent<Collider>().enabled = true;
        }

        // pulseOrbitalOn ensures the orbital pulse is started at most once per panel.
        if ((thisOrbitalId != null) && (!pulseOrbitalOn))
        {
            bool doPulse = false;

            string orbitalAvailableId = ACCOUNT.GetOrbitalAvailableId();
            if (orbitalAvailableId != null)
            {
                if (orbitalAvailableId != ACCOUNT.GetOrbitalId())
                    doPulse = true;
            }

            long DT = ACCOUNT.GetOrbitalLastRepairDT();
            // A last-repair value of zero or below forces the pulse and sets pulseOrbitalDo again,
            // overriding an earlier tap.
            if (DT <= 0)
            {
                doPulse = true;
                pulseOrbitalDo = true;
            }

            if ((doPulse) && (pulseOrbitalDo))
            {
                pulseButton(btnOrbital);
                pulseOrbitalOn = true;
            }
        }
    }

    void setAlfa(GameObject obj, float a)
    {
        if (obj != null)
        {
            var sp = obj.GetComponent<SpriteTextureMap2D>();
            if (sp != null)
                sp.setAlpha(a);
            else
            {
                var sp2 = obj.GetComponent<Sprite2D>();
                if (sp2 != null)
                    sp2.setAlfa(a);
            }
        }
    }

    private void pulseButton(GameObject obj)
    {
        //добавление скрипта на пульсацию
        if (obj != null)
        {
            // Each call adds a new ObjectScale; stopPulse only turns off looping on the first one
            // GetComponent finds.
            var scaler = obj.AddComponent<ObjectScale>();
            scaler.loop = true;
            scaler.scaleTo = 1.3f;
            scaler.startOnAwake = true;
        }
    }

    private void stopPulse(GameObject obj)
    {
        if (obj != null)
        {
            var scaler = obj.GetComponent<ObjectScale>();
            if (scaler)
            {
                scaler.loop = false;
            }
        }
    }

    void Update()
    {
        checkOrbital();
    }




    protected override void CatchMessage(string message)
    {
        if (message == messageTask)
        {
            PanelControls.pulseTask = false;
            stopPulse(this.btnTask);
        }
        if (message == messageOrbital)
        {
            pulseOrbitalDo = false;
            stopPulse(this.btnOrbital);
        }
    }

}
