/*
 * Lets a launch argument join a friend's lobby. Main calls parseCommandLine and skips the version
 * check when it returns true.
 */
using System;
using FenteDor;

public class CommandLineHandler
{
    /*
     * 1. start game when meet someone join room
     */
    static public bool parseCommandLine()
    {
        string[] strArgs = Environment.GetCommandLineArgs();

        // Index 0 is the executable path, so the address needs at least three entries.
        if (strArgs.Length >= 3 && strArgs[1].IndexOf("connect_lobby") != -1)
        {
            string ipadress = strArgs[2];
            Singleton<LogicManager>.Instance.enterLogic(LogicManager.LogicType.LT_HALL, ipadress);
            InputNewManager.Instance.InvateByFriends();
            return true;
        }

        return false;
    }
}
