//--------------------------------------------------
// include references
//--------------------------------------------------
using UnityEngine;

public class c_tournamentManager: MonoBehaviour
{
    // initialze the help 
    public void initHelpManager()
    {
    }

    /// <summary>
    /// Manages the update manager.
    /// </summary>
    public void manageUpdateManager()
    {
    }

    // display the help
    public void displayHelp()
    {
    }

    // hide the help
    public void hideHelp ()
	{
	}
}
