/// <summary>
/// Numeric ids for game modules, from none at 0 to mail at 26. Every value is given explicitly, so
/// reordering the entries would not change any id.
/// </summary>
public class EnumModel
{
    public enum Id
    {
        none = 0,
        system = 1,
        guide = 2,
        announcement = 3,
        main = 4,
        login = 5,
        func = 6,
        chat = 7,
        exit = 8,
        createRole = 9,
        socket = 10,
        sound = 11,
        reconnect = 12,
        systemopen = 13,
        scene = 14,
        mainView = 15,
        mainRole = 16,
        gm = 17,
        bag = 18,
        smithy = 19,
        battle = 20,
        item = 21,
        cloth = 22,
        skill = 23,
        cupContest = 24,
        systemSetting = 25,
        mail = 26,
    }
}
