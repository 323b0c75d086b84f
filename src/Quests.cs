/*
 * Loads quest definitions into a fixed array and tracks the player's current group of three quests
 * against progress held in PlayerProgress. Quest g*3+slot is slot 0-2 of group g. A stored
 * progress of 65535 marks a slot finished. findNameofValidQuestforSlotNum,
 * hasPlayerBeatenQuestInSlot and the event handlers call findFirstNonCompleteQuestGroup first, and
 * it picks the first group that is not fully finished. DealWithQuestsAfterPiecePlaced,
 * EventHappened and QuestTimeProgressed raise progress and pass it to SetQuestProgressedNoInfo,
 * SetQuestProgressed or SetQuestBeaten, which store it and refresh the strings the two getters
 * return. setupQuests has to run before these so the definitions are present.
 */
using UnityEngine;

public class Quests : MonoBehaviour {

    /// <summary>
    /// Singleton reference set in Awake; comp returns the last Quests instance to wake. The Set*
    /// helpers below also go through comp rather than this.
    /// </summary>
    static Quests m_component = null;
    /// <summary>
    /// Display text for the quest most recently beaten, built by SetQuestBeaten and read through
    /// GetQuestInfoString.
    /// </summary>
    private string questinfostring;
    /// <summary>
    /// Display text for the quest most recently progressed, rebuilt each time progress is stored
    /// and read through GetQuestProgressInfoString.
    /// </summary>
    private string questprogressinfostring;

    public static Quests comp {
        get {
            return m_component;
        }
    }

    void Awake()
    {
        m_component = this;
    }

    /// <summary>
    /// Quest kinds. setupQuests maps each type name in the data file to the member of the same
    /// name. Every member except INVALIDTYPE has a case there, and INVALIDTYPE is what any
    /// unrecognised name gets.
    /// </summary>
    public enum questType
    {
        INVALIDTYPE,
        PLACEPIECES,
        PLACEEDGES,
        REPLAYMORE,
        REPLAYROTATE,
        FINDACAT,
        FINDADOG,
        FINDAHORSE,
        FINDABIRD,
        FINDACITY,
        FINDACATORDOG,
        FINDATROPHY,
        COMPLETETHEMEDSECTION,
        COMPLETEEASYSECTION,
        COMPLETEMEDIUMSECTION,
        COMPLETEHARDSECTION,
        COMPLETESUPERHARDSECTION,
        COMPLETEATROPHYSET, 
        COMPLETETOPROW,
        COMPLETEBOTTOMROW,
        COMPLETELEFTCOLUMN,
        COMPLETERIGHTCOLUMN,
        USEAHINT,
        PLAYFORXMOREMINUTES,
        EARNXCOINS
    };

    /// <summary>
    /// One row of the quest table. Lookups use its position in questdata, not the slot field.
    /// subtype is passed to TextDataCreator.checkValidQuest, and title is a text key resolved
    /// through TextHandler.GetString.
    /// </summary>
    public struct questData
    {
        public int slot;
        public int number;
        public questType type;
        public string subtype;
        public string title;
        public int M1; //target
        public int M2; //progress
    };

    /// <summary>
    /// Room for 100 rows. setupQuests writes rows in file order from index 0, and every lookup
    /// reads index group*3+slot. The file must therefore list each group's three quests in slot
    /// order 0, 1, 2.
    /// </summary>
    questData[] questdata = new questData[100];

    // Use this for initialization
    void Start() {
        // Marks all 100 entries with number -1. Start runs after Awake, so if setupQuests were
        // called before Start, the number values it parsed would be overwritten here.
        for (int i = 0;i < 100;i++)
        {
            questdata[i].number = -1;
        }
    }
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// Fills questdata from the tab-separated text asset WBJS_Quests, one row per line returned by
    /// TextUtils.Lines, in order from index 0. Columns 1-7 hold slot, number, type name, subtype,
    /// title key, target (M1) and M2. Column 0 is not read.
    /// </summary>
    public void setupQuests()
    {
        bool result = false;

        string dataFilename = "WBJS_Quests";

        string text = Data.instance.GetText(dataFilename);

        var filter = new Supersonic.TextUtils.LineFilter();
        filter.m_StartsWith.m_Require = new string[] { "#" };
        var lines = Supersonic.TextUtils.Lines(text, filter);
        int m = 0;

        foreach (var line in lines)
        {
            // Columns are tab-separated and empty ones are dropped, so every column must hold text
            // or later fields shift left. A row with fewer than eight fields throws on the index
            // reads below.
            string[] ver = line.Split(new char[] { '\t' }, System.StringSplitOptions.RemoveEmptyEntries);
            // A failed parse leaves the field at 0.
            result = int.TryParse(ver[1], out questdata[m].slot);
            result = int.TryParse(ver[2], out questdata[m].number);

            // Starting as INVALIDTYPE means an unrecognised name matches no case in any progress
            // handler, so that quest never advances, and its display text is the title alone.
            questType ype = questType.INVALIDTYPE;

            // String switch cases match exactly and case-sensitively.
            switch (ver[3])
            {
                case "PLACEPIECES": ype = questType.PLACEPIECES; break;
                case "PLACEEDGES": ype = questType.PLACEEDGES; break;
                case "COMPLETETHEMEDSECTION": ype = questType.COMPLETETHEMEDSECTION; break;
                case "COMPLETEEASYSECTION": ype = questType.COMPLETEEASYSECTION; break;
                case "COMPLETEMEDIUMSECTION": ype = questType.COMPLETEMEDIUMSECTION; break;
                case "COMPLETEHARDSECTION": ype = questType.COMPLETEHARDSECTION; break;
                case "COMPLETESUPERHARDSECTION": ype = questType.COMPLETESUPERHARDSECTION; break;
                case "REPLAYMORE": ype = questType.REPLAYMORE; break;
                case "REPLAYROTATE": ype = questType.REPLAYROTATE; break;
                case "FINDACAT": ype = questType.FINDACAT; break;
                case "FINDACATORDOG": ype = questType.FINDACATORDOG; break;
                case "FINDADOG": ype = questType.FINDADOG; break;
                case "FINDABIRD": ype = questType.FINDABIRD; break;
                case "FINDAHORSE": ype = questType.FINDAHORSE; break;
                case "FINDACITY": ype = questType.FINDACITY; break;
                case "FINDATROPHY": ype = questType.FINDATROPHY; break;
                case "USEAHINT": ype = questType.USEAHINT; break;
                
                case "PLAYFORXMOREMINUTES": ype = questType.PLAYFORXMOREMINUTES; break;
                case "COMPLETEATROPHYSET": ype = questType.COMPLETEATROPHYSET; break;
                case "COMPLETETOPROW": ype = questType.COMPLETETOPROW; break;
                case "COMPLETEBOTTOMROW": ype = questType.COMPLETEBOTTOMROW; break;
                case "COMPLETELEFTCOLUMN": ype = questType.COMPLETELEFTCOLUMN; break;
                case "COMPLETERIGHTCOLUMN": ype = questType.COMPLETERIGHTCOLUMN; break;
                case "EARNXCOINS": ype = questType.EARNXCOINS; break;
                default: break;
            }
            questdata[m].type = ype;
            // subtype and title are stored as given; title is only resolved as a text key when the
            // quest text is built for display.
            questdata[m].subtype = ver[4];
            questdata[m].title = ver[5];
            // M1 is the target every progress check compares against. For example, M1 = 10 on a
            // PLACEPIECES quest is beaten by the tenth placement counted from 0.
            result = int.TryParse(ver[6], out questdata[m].M1);
            result = int.TryParse(ver[7], out questdata[m].M2);
            // Rows fill the 100-entry array in order; a 101st row would index past it and throw
            // IndexOutOfRangeException.
            m++;
        }

    }

    /// <summary>
    /// Walks groups from 0 and returns the first whose three slots are not all 65535. If groups
    /// 0-18 are all finished, it stops at 19 without testing group 19, and callers read 19 as no
    /// quests left. Example: groups 0 and 1 fully finished and group 2 slot 1 at progress 3 returns
    /// 2.
    /// </summary>
    public int findFirstNonCompleteQuestGroup()
    {
        bool stop = false;
        int i = 0;

        while(!stop)
        {
            // stop is set first and cleared only when the whole group is finished, so an
            // unfinished group ends the loop with i pointing at it.
            stop = true;

            //if any slot is complete continue
            if(PlayerProgress.GetHasPlayerBeatenQuests(i*3 + 0) == 65535 && PlayerProgress.GetHasPlayerBeatenQuests(i * 3 + 1) == 65535 && PlayerProgress.GetHasPlayerBeatenQuests(i * 3 + 2) == 65535)
            {
                stop = false;
            }

            if(!stop)
            {
                i++;
                // Caps the search at 19 groups, so quest indices 57 and above are never examined
                // here.
                if(i == 19)
                {
                    stop = true;
                }
            }
        }

        return i;
    }

    /// <summary>
    /// Reports whether slot 0-2 of the current group is done. It returns true when no groups are
    /// left, when stored progress equals the target M1, or when it holds the 65535 marker. Progress
    /// equal to the target counts even before 65535 is written, as after checkIfTopBottomOrSideRow
    /// stores a full count.
    /// </summary>
    public bool hasPlayerBeatenQuestInSlot( int slot )
    {
        int gnum = findFirstNonCompleteQuestGroup();

        if(gnum == 19)
        {
            return true;
        }

        int progress = PlayerProgress.GetHasPlayerBeatenQuests(gnum * 3 + slot);
        int target = questdata[gnum * 3 + slot].M1;

        if (progress == target)
        {
            return true;
        }

        if(progress == 65535)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Builds the display text for a slot: the localised title, plus " (progress/target)" for
    /// counted quests or a minutes:seconds pair for PLAYFORXMOREMINUTES. forcereportcompleted shows
    /// progress as the target. showlastgroup reads the group before the current one, floored at
    /// group 0. Example: target 10 and stored progress 4 give "Title (4/10)".
    /// </summary>
    public string findNameofValidQuestforSlotNum(int slot, bool forcereportcompleted, bool showlastgroup)
    {
        int fgroup = findFirstNonCompleteQuestGroup();

        // This check runs before showlastgroup is applied, so even a request for the previous
        // group gets the nomorequestsMess text once every group is finished.
        if (fgroup == 19)
        {
            return Supersonic.TextHandler.GetString("nomorequestsMess");
        }

        if(showlastgroup)
        {
            fgroup--;
            if(fgroup < 0)
            {
                fgroup = 0;
            }
        }

        string name = Supersonic.TextHandler.GetString( questdata[fgroup * 3 + slot].title);
        questType ype = questdata[fgroup * 3 + slot].type;

        int progress = PlayerProgress.GetHasPlayerBeatenQuests(fgroup * 3 + slot);
        int target = questdata[fgroup * 3 + slot].M1;

        // Used by SetQuestBeaten, which builds the text while the stored value is still below the
        // target.
        if(forcereportcompleted)
        {
            progress = target;
        }

        switch (ype)
        {
            case questType.PLACEPIECES:
            case questType.PLACEEDGES:
            case questType.REPLAYMORE:
            case questType.REPLAYROTATE:
            case questType.FINDACAT:
            case questType.FINDADOG:
            case questType.FINDAHORSE:
            case questType.FINDABIRD:
            case questType.FINDACITY:
            case questType.FINDACATORDOG:
            case questType.FINDATROPHY:
            case questType.COMPLETETHEMEDSECTION:
            case questType.COMPLETEEASYSECTION:
            case questType.COMPLETEMEDIUMSECTION:
            case questType.COMPLETEHARDSECTION:
            case questType.COMPLETESUPERHARDSECTION:
            case questType.COMPLETEATROPHYSET:
            case questType.COMPLETETOPROW:
            case questType.COMPLETEBOTTOMROW:
            case questType.COMPLETELEFTCOLUMN:
            case questType.COMPLETERIGHTCOLUMN:
            case questType.USEAHINT:
            case questType.EARNXCOINS:
                // The 65535 marker would otherwise print as a count, so a finished quest shows as
                // target/target.
                if (progress == 65535) { progress = target; }
                // Single-step quests with target 1 show the title alone, with no "(0/1)".
                if(target != 1) { name += " (" + progress + "/" + target + ")"; }
                break;

            case questType.PLAYFORXMOREMINUTES:
                if (progress == 65535) { progress = target; }
                // Both values go through getTimeString; progress 130 and target 600 give " (02:10
                // / 10:00)".
                name += " (" + getTimeString(progress) + " / " + getTimeString(target) + ")";
                break;
            

            default: break;
        }

        return name;
    }

    //checks to see if any of the last completed puzzles has completed one of these rows and moves the quest progress to match
    //be careful not to call this unless the active quest is to complete that row or it may skip ahead of the quest!
    public void checkIfTopBottomOrSideRow( int slot )
    {
        // No group-19 check is made here, so this relies on a current group existing when it is
        // called.
        int gnum = findFirstNonCompleteQuestGroup();
        questType ype = questdata[gnum * 3 + slot].type;

        if (ype == questType.COMPLETETOPROW)
        {
            int count = 0;
            // Puzzles form a 20-wide grid stored row by row, so the top row is indices 0-19. The
            // count replaces progress rather than adding to it, so repeated calls give the same
            // result.
            for(int i = 0; i < 20; i++)
            {
                if (PlayerProgress.GetStatusOfThisPuzzle(i) >= 2) //full colour, right orientation
                {
                    count++;
                }
            }

            // Stored silently even when the count reaches the target, so this writes no 65535
            // marker and shows no popup.
            SetQuestProgressedNoInfo(gnum * 3 + slot, count );
        }

        if (ype == questType.COMPLETEBOTTOMROW)
        {
            int count = 0;
            for (int i = 0; i < 20; i++)
            {
                // Bottom row of the 20x20 grid: indices 380-399.
                if (PlayerProgress.GetStatusOfThisPuzzle(380 + i) >= 2) //full colour, right orientation
                {
                    count++;
                }
            }

            SetQuestProgressedNoInfo(gnum * 3 + slot, count );
        }

        if (ype == questType.COMPLETELEFTCOLUMN)
        {
            int count = 0;
            for (int i = 0; i < 20; i++)
            {
                // Left column: indices 0, 20, 40 and so on up to 380.
                if (PlayerProgress.GetStatusOfThisPuzzle(20 * i) >= 2) //full colour, right orientation
                {
                    count++;
                }
            }

            SetQuestProgressedNoInfo(gnum * 3 + slot, count );
        }

        if (ype == questType.COMPLETERIGHTCOLUMN)
        {
            int count = 0;
            for (int i = 0; i < 20; i++)
            {
                // Right column: indices 19, 39 and so on up to 399.
                if (PlayerProgress.GetStatusOfThisPuzzle((20 * i) + 19) >= 2) //full colour, right orientation
                {
                    count++;
                }
            }

            SetQuestProgressedNoInfo(gnum * 3 + slot, count );
        }
    }

    //since categories can be regenerated, the current quests may no longer be possible. check they're still available and replace with different type if not
    public void ensureCurrentQuestsAreBeatable()
    {
        int gnum = findFirstNonCompleteQuestGroup();

        if (gnum == 19)
        {
            return;
        }

        for (int i = 0; i < 3; i++)
        {
            questType ype = questdata[gnum * 3 + i].type;

            int progress = PlayerProgress.GetHasPlayerBeatenQuests(gnum * 3 + i);
            // Only unfinished slots are checked; a finished slot keeps its definition.
            if (progress == 65535)
            {
                continue;
            }

            int target = questdata[gnum * 3 + i].M1;

            // Passes the count still needed. Target 5 with progress 2 asks TextDataCreator whether
            // 3 more are possible for this subtype.
            int thenumberneeded = target - progress;

            string subtype = questdata[gnum * 3 + i].subtype;

            bool ok = TextDataCreator.comp.checkValidQuest(ype, thenumberneeded, subtype);

            if (!ok)
            {
                // A quest that fails the check has its definition rewritten in questdata as a
                // one-step themed-section quest with title key extraquestMess. Its stored progress
                // is reset to 0 so the new target starts fresh.
                questdata[gnum * 3 + i].type = questType.COMPLETETHEMEDSECTION;
                questdata[gnum * 3 + i].subtype = "NULL";
                questdata[gnum * 3 + i].title = "extraquestMess";
                questdata[gnum * 3 + i].M1 = 1;
                questdata[gnum * 3 + i].M2 = 0;
                PlayerProgress.SetHasBeatenQuest(gnum * 3 + i, 0);
            }
        }
    }

    /// <summary>
    /// Formats a count of seconds as zero-padded mm:ss. Whole hours are dropped by the % 3600, so
    /// 65 gives 01:05 and 3725 gives 02:05.
    /// </summary>
    string getTimeString(int tm)
    {
        int seconds = tm;
        int displayminutes = (seconds % 3600) / 60;
        int displayseconds = (seconds % 3600) % 60;

        string displayminutesstring;
        if(displayminutes < 10)
        {
            displayminutesstring = "0" + displayminutes.ToString();
        }
        else
        {
            displayminutesstring = displayminutes.ToString();
        }

        string displaysecondsstring;
        if (displayseconds < 10)
        {
            displaysecondsstring = "0" + displayseconds.ToString(); 
        }
        else
        {
            displaysecondsstring = displayseconds.ToString(); 
        }

        string timeString = "" + displayminutesstring + ":" + displaysecondsstring;

        return timeString;
    }

    /// <summary>
    /// For each unfinished slot of the current group, PLACEPIECES advances on every placement and
    /// PLACEEDGES only when edge is true. Nothing happens until
    /// PlayerProgress.AreFirstNewPuzzlesOpen is true. Progress rises by 1, and the quest is beaten
    /// when it equals M1 exactly; otherwise it is stored with no popup or sound. Example: M1 = 3
    /// and stored 1 store 2, then the next edge beats it.
    /// </summary>
    public void DealWithQuestsAfterPiecePlaced( bool edge )
    {
        if( !PlayerProgress.AreFirstNewPuzzlesOpen() )
        {
            return;
        }

        int gnum = findFirstNonCompleteQuestGroup();

        if(gnum == 19)
        {
            return;
        }

        for (int i = 0; i < 3; i++)
        {
            int progress = PlayerProgress.GetHasPlayerBeatenQuests(gnum * 3 + i);

            // Skipping finished slots keeps the 65535 marker from being incremented.
            if (progress == 65535)
            {
                continue;
            }

            questType ype = questdata[gnum * 3 + i].type;

            switch (ype)
            {
                case questType.PLACEPIECES:
                    {
                        progress++;
                        if (progress == questdata[gnum * 3 + i].M1)
                        {
                            SetQuestBeaten(gnum * 3 + i);
                        }
                        else
                        {
                            SetQuestProgressedNoInfo(gnum * 3 + i, progress);
                        }
                        break;
                    }

                case questType.PLACEEDGES:
                    {
                        if(edge)
                        {
                            progress++;
                            if (progress == questdata[gnum * 3 + i].M1)
                            {
                                SetQuestBeaten(gnum * 3 + i);
                            }else
                            {
                                SetQuestProgressedNoInfo(gnum * 3 + i, progress);
                            }
                        }
                        break;
                    }


                default: break;
            }
        }
    }

    /// <summary>
    /// Stores progress and refreshes the progress text with no popup or sound. qnum % 3 recovers
    /// the slot because quest numbers are group*3+slot; 7 is group 2, slot 1.
    /// </summary>
    void SetQuestProgressedNoInfo(int qnum, int qstatus)
    {
        PlayerProgress.SetHasBeatenQuest(qnum, qstatus);
        int slot = qnum % 3;
        questprogressinfostring = comp.findNameofValidQuestforSlotNum(slot, false,false);
    }

    /// <summary>
    /// Same storing and text refresh as SetQuestProgressedNoInfo, followed by a queued Popup2
    /// quest-progress popup and the questprogress sound.
    /// </summary>
    void SetQuestProgressed(int qnum, int qstatus)
    {
        PlayerProgress.SetHasBeatenQuest(qnum, qstatus);
        int slot = qnum % 3;
        questprogressinfostring = comp.findNameofValidQuestforSlotNum(slot, false,false);

        Popup2.comp.QueueAQuestProgress();
        Sfx.instance.Play("questprogress");
    }

    /// <summary>
    /// Builds the finished text before writing 65535. Once the marker is stored, a group whose last
    /// open slot this was stops being current, and findNameofValidQuestforSlotNum would then
    /// describe the next group. forcereportcompleted makes the text read target/target.
    /// </summary>
    public void SetQuestBeaten(int qnum)
    {
        int slot = qnum % 3;
        questinfostring = comp.findNameofValidQuestforSlotNum(slot, true,false);
        PlayerProgress.SetHasBeatenQuest(qnum, 65535);

        Popup.comp.QueueAPopup( Popup.popupid.QUEST_BEATEN, false );
    }

    /// <summary>
    /// Null until some quest progress has been stored in this session.
    /// </summary>
    public string GetQuestProgressInfoString()
    {  
        return questprogressinfostring;
    }

    /// <summary>
    /// Null until SetQuestBeaten has run in this session.
    /// </summary>
    public string GetQuestInfoString()
    {
        return questinfostring;
    }


    /// <summary>
    /// Applies one game event to every unfinished slot of the current group. Most handled types
    /// advance by 1 only when qtype equals their own type, and are beaten at exactly M1, with a
    /// progress popup and sound otherwise. The exceptions are COMPLETEATROPHYSET, which reacts to
    /// FINDATROPHY; the row and column quests, which react to COMPLETETHEMEDSECTION and recount;
    /// and EARNXCOINS, which adds the last coin reward.
    /// </summary>
    public void EventHappened( questType qtype )
    {
        int gnum = findFirstNonCompleteQuestGroup();

        if (gnum == 19)
        {
            return;
        }

        // All three slots are checked, so one event can advance several quests; a FINDATROPHY
        // event moves both a FINDATROPHY slot and a COMPLETEATROPHYSET slot whose set just filled.
        for (int i = 0; i < 3; i++)
        {
            int progress = PlayerProgress.GetHasPlayerBeatenQuests(gnum * 3 + i);

            if (progress == 65535)
            {
                continue;
            }

            questType ype = questdata[gnum * 3 + i].type;

            switch (ype)
            {
                case questType.COMPLETETHEMEDSECTION:
                {
                    if (qtype == questType.COMPLETETHEMEDSECTION)
                    {
                        progress++;
                        if (progress == questdata[gnum * 3 + i].M1)
                        {
                            SetQuestBeaten(gnum * 3 + i);
                        }
                        else
                        {
                            SetQuestProgressed(gnum * 3 + i, progress);
                        }
                    }
                    break;
                }

                case questType.COMPLETEEASYSECTION:
                    {
                        if (qtype == questType.COMPLETEEASYSECTION)
                        {
                            progress++;
                            if (progress == questdata[gnum * 3 + i].M1)
                            {
                                SetQuestBeaten(gnum * 3 + i);
                            }
                            else
                            {
                                SetQuestProgressed(gnum * 3 + i, progress);
                            }
                        }
                        break;
                    }

                case questType.COMPLETEMEDIUMSECTION:
                    {
                        if (qtype == questType.COMPLETEMEDIUMSECTION)
                        {
                            progress++;
                            if (progress == questdata[gnum * 3 + i].M1)
                            {
                                SetQuestBeaten(gnum * 3 + i);
                            }
                            else
                            {
                                SetQuestProgressed(gnum * 3 + i, progress);
                            }
                        }
                        break;
                    }

                case questType.COMPLETEHARDSECTION:
                    {
                        if (qtype == questType.COMPLETEHARDSECTION)
                        {
                            progress++;
                            if (progress == questdata[gnum * 3 + i].M1)
                            {
                                SetQuestBeaten(gnum * 3 + i);
                            }
                            else
                            {
                                SetQuestProgressed(gnum * 3 + i, progress);
                            }
                        }
                        break;
                    }

                case questType.COMPLETESUPERHARDSECTION:
                    {
                        if (qtype == questType.COMPLETESUPERHARDSECTION)
                        {
                            progress++;
                            if (progress == questdata[gnum * 3 + i].M1)
                            {
                                SetQuestBeaten(gnum * 3 + i);
                            }
                            else
                            {
                                SetQuestProgressed(gnum * 3 + i, progress);
                            }
                        }
                        break;
                    }

                case questType.REPLAYMORE:
                    {
                        if (qtype == questType.REPLAYMORE)
                        {
                            progress++;
                            if (progress == questdata[gnum * 3 + i].M1)
                            {
                                SetQuestBeaten(gnum * 3 + i);
                            }
                            else
                            {
                                SetQuestProgressed(gnum * 3 + i, progress);
                            }
                        }
                        break;
                    }

                case questType.REPLAYROTATE:
                    {
                        if (qtype == questType.REPLAYROTATE)
                        {
                            progress++;
                            if (progress == questdata[gnum * 3 + i].M1)
                            {
                                SetQuestBeaten(gnum * 3 + i);
                            }
                            else
                            {
                                SetQuestProgressed(gnum * 3 + i, progress);
                            }
                        }
                        break;
                    }

                case questType.FINDACAT:
                {
                    if (qtype == questType.FINDACAT)
                    {
                        progress++;
                        if (progress == questdata[gnum * 3 + i].M1)
                        {
                            SetQuestBeaten(gnum * 3 + i);
                        }
                        else
                        {
                            SetQuestProgressed(gnum * 3 + i, progress);
                        }
                    }
                    break;
                }

                    case questType.FINDACATORDOG:
                        {
                            if (qtype == questType.FINDACATORDOG)
                            {
                                progress++;
                                if (progress == questdata[gnum * 3 + i].M1)
                                {
                                    SetQuestBeaten(gnum * 3 + i);
                                }
                                else
                                {
                                    SetQuestProgressed(gnum * 3 + i, progress);
                                }
                            }
                            break;
                        }

                    case questType.FINDADOG:
                    {
                        if (qtype == questType.FINDADOG)
                        {
                            progress++;
                            if (progress == questdata[gnum * 3 + i].M1)
                            {
                                SetQuestBeaten(gnum * 3 + i);
                            }
                            else
                            {
                                SetQuestProgressed(gnum * 3 + i, progress);
                            }
                        }
                        break;
                    }

                case questType.FINDABIRD:
                    {
                        if (qtype == questType.FINDABIRD)
                        {
                            progress++;
                            if (progress == questdata[gnum * 3 + i].M1)
                            {
                                SetQuestBeaten(gnum * 3 + i);
                            }
                            else
                            {
                                SetQuestProgressed(gnum * 3 + i, progress);
                            }
                        }
                        break;
                    }

                case questType.FINDAHORSE:
                {
                    if (qtype == questType.FINDAHORSE)
                    {
                        progress++;
                        if (progress == questdata[gnum * 3 + i].M1)
                        {
                            SetQuestBeaten(gnum * 3 + i);
                        }
                        else
                        {
                            SetQuestProgressed(gnum * 3 + i, progress);
                        }
                    }
                    break;
                }

                    case questType.FINDACITY:
                        {
                            if (qtype == questType.FINDACITY)
                            {
                                progress++;
                                if (progress == questdata[gnum * 3 + i].M1)
                                {
                                    SetQuestBeaten(gnum * 3 + i);
                                }
                                else
                                {
                                    SetQuestProgressed(gnum * 3 + i, progress);
                                }
                            }
                            break;
                        }

                    case questType.FINDATROPHY:
                    {
                        if (qtype == questType.FINDATROPHY)
                        {
                            progress++;
                            if (progress == questdata[gnum * 3 + i].M1)
                            {
                                SetQuestBeaten(gnum * 3 + i);
                            }
                            else
                            {
                                SetQuestProgressed(gnum * 3 + i, progress);
                            }
                        }
                        break;
                    }


                case questType.COMPLETEATROPHYSET:
                    {
                        if (qtype == questType.FINDATROPHY)
                        {
                            int lasttrophyfound = PlayerProgress.GetLastTrophyFound();
                            // Trophies form sets of three by index. Last trophy 7 gives set 2,
                            // which needs trophies 6, 7 and 8 all owned (value 1) before progress
                            // rises by one.
                            int setnum = lasttrophyfound / 3;

                            if( PlayerProgress.GetDoesPlayerOwnTrophy(setnum*3) == 1 && PlayerProgress.GetDoesPlayerOwnTrophy(setnum * 3 + 1) == 1 && PlayerProgress.GetDoesPlayerOwnTrophy(setnum * 3 + 2) == 1)
                            {
                                progress++;
                                if (progress == questdata[gnum * 3 + i].M1)
                                {
                                    SetQuestBeaten(gnum * 3 + i);
                                }
                                else
                                {
                                    SetQuestProgressed(gnum * 3 + i, progress);
                                }
                            }
                        }
                        break;
                    }

                case questType.USEAHINT:
                    {
                        if (qtype == questType.USEAHINT)
                        {
                            progress++;
                            if (progress == questdata[gnum * 3 + i].M1)
                            {
                                SetQuestBeaten(gnum * 3 + i);
                            }
                            else
                            {
                                SetQuestProgressed(gnum * 3 + i, progress);
                            }
                        }
                        break;
                    }


                case questType.COMPLETETOPROW:
                    {
                        //has the last completed puzzle got a full row completed
                        if( qtype == questType.COMPLETETHEMEDSECTION && PlayerProgress.GetLastThemedPuzzleCompleted() < 20 )
                        {
                            //count all within the first 20
                            int count = 0;
                            for (int j = 0; j < 20; j++)
                            {
                                //must be completed and in right orientation
                                if (PlayerProgress.GetStatusOfThisPuzzle( j ) >= 2)
                                {
                                    count++;
                                }
                            }

                            // The recount replaces progress. With 17 of the 20 top-row puzzles
                            // done, progress becomes 17 whatever was stored before.
                            progress = count;
                            if (progress == questdata[gnum * 3 + i].M1)
                            {
                                SetQuestBeaten(gnum * 3 + i);
                            }
                            else
                            {
                                SetQuestProgressed(gnum * 3 + i, progress);
                            }
                        }
                        break;
                    }

                case questType.COMPLETEBOTTOMROW:
                    {
                        //has the last completed puzzle got a full row completed
                        if (qtype == questType.COMPLETETHEMEDSECTION && PlayerProgress.GetLastThemedPuzzleCompleted() >= 380)
                        {
                            int count = 0;
                            for (int j = 0; j < 20; j++)
                            {
                                //must be completed and in right orientation
                                if (PlayerProgress.GetStatusOfThisPuzzle( 380 + j) >= 2)
                                {
                                    count++;
                                }
                            }

                            progress = count;
                            if (progress == questdata[gnum * 3 + i].M1)
                            {
                                SetQuestBeaten(gnum * 3 + i);
                            }
                            else
                            {
                                SetQuestProgressed(gnum * 3 + i, progress);
                            }
                        }
                        break;
                    }


                case questType.COMPLETELEFTCOLUMN:
                    {
                        //has the last completed puzzle got a full column completed
                        if (qtype == questType.COMPLETETHEMEDSECTION )
                        {
                            // The column is the index modulo 20. Puzzle 140 gives 0, the left
                            // column, and 159 gives 19.
                            int left = PlayerProgress.GetLastThemedPuzzleCompleted() % 20;
                            if( left == 0)
                            {
                                int count = 0;
                                for (int j = 0; j < 20; j++)
                                {
                                    //must be completed and in right orientation
                                    if (PlayerProgress.GetStatusOfThisPuzzle(j * 20) >= 2)
                                    {
                                        count++;
                                    }
                                }

                                progress = count;
                                if (progress == questdata[gnum * 3 + i].M1)
                                {
                                    SetQuestBeaten(gnum * 3 + i);
                                }
                                else
                                {
                                    SetQuestProgressed(gnum * 3 + i, progress);
                                }
                            }
                        }
                        break;
                    }


                case questType.COMPLETERIGHTCOLUMN:
                    {
                        //has the last completed puzzle got a full column completed
                        if (qtype == questType.COMPLETETHEMEDSECTION )
                        {
                            // Same test for column 19; puzzle 59 gives 59 % 20 = 19.
                            int right = PlayerProgress.GetLastThemedPuzzleCompleted() % 20;
                            if( right == 19)
                            {
                                int count = 0;
                                for (int j = 0; j < 20; j++)
                                {
                                    //must be completed and in right orientation
                                    if (PlayerProgress.GetStatusOfThisPuzzle(j * 20 + 19) >= 2)
                                    {
                                        count++;
                                    }
                                }

                                progress = count;
                                if (progress == questdata[gnum * 3 + i].M1)
                                {
                                    SetQuestBeaten(gnum * 3 + i);
                                }
                                else
                                {
                                    SetQuestProgressed(gnum * 3 + i, progress);
                                }
                            }
                        }
                        break;
                    }



                case questType.EARNXCOINS:
                    {
                        if (qtype == questType.EARNXCOINS)
                        {
                            // A coin reward can overshoot the target, so the test is >= rather
                            // than an exact match. Progress 95 plus a reward of 10 gives 105,
                            // which beats a target of 100.
                            progress += PlayerProgress.getlastCoinsReward();
                            if (progress >= questdata[gnum * 3 + i].M1)
                            {
                                SetQuestBeaten(gnum * 3 + i);
                            }
                            else
                            {
                                // A popup and sound happen only when the running total is a
                                // multiple of 5; 40 shows one, and 43 is stored silently.
                                if( (progress%5) == 0)
                                {
                                    SetQuestProgressed(gnum * 3 + i, progress);
                                }
                                else
                                {
                                    SetQuestProgressedNoInfo(gnum * 3 + i, progress);
                                }
                            }
                        }
                        break;
                    }


                default: break;
            }
        }
    }


    /// <summary>
    /// Adds 10 per call to each unfinished PLAYFORXMOREMINUTES quest of the current group. The
    /// total is stored silently and the quest is beaten once it reaches M1. The display reads the
    /// total as seconds, so with M1 = 300, thirty calls show 05:00 and beat the quest.
    /// </summary>
    public void QuestTimeProgressed()
    {
        int gnum = findFirstNonCompleteQuestGroup();

        if (gnum == 19)
        {
            return;
        }

        for (int i = 0; i < 3; i++)
        {
            int progress = PlayerProgress.GetHasPlayerBeatenQuests(gnum * 3 + i);

            if (progress == 65535)
            {
                continue;
            }

            questType ype = questdata[gnum * 3 + i].type;

            switch (ype)
            {
                case questType.PLAYFORXMOREMINUTES:
                    {
                        progress += 10;
                        if (progress >= questdata[gnum * 3 + i].M1)
                        {
                            SetQuestBeaten(gnum * 3 + i);
                        }
                        else
                        {
                            SetQuestProgressedNoInfo(gnum * 3 + i, progress);
                        }
                        break;
                    }


                default: break;
            }
        }
    }


}
