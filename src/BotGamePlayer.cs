/*
 * Runs a computer player for one seat of a four-seat, 52-card game. On each deal or state sync it
 * lists every single, pair, triple and five-card combination in its hand, flags low singles and
 * pairs that bigger combinations don't need as rubbish, and tracks which cards it has not seen.
 * When its turn begins, StartSendingMove sets CurrentState to StartRun and Update starts the
 * SendMove coroutine. SendMove filters candidate moves and scores them with random playouts from
 * expectedScoreForMove, then sets Done, and Update sends the chosen cards. GotMove keeps the hand,
 * move lists, unseen cards, pass count and move to beat in step with every play.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BotGamePlayer : GamePlayer
{

    /// <summary>
    /// Combinations found in the current hand, grouped by card count; combinations scored -1 are
    /// never added. AnalyzeHand rebuilds these lists, and GotMove prunes them after the bot plays.
    /// </summary>
    List<Move> _my5Moves;
    List<Move> _my3Moves;
    List<Move> _my2Moves;
    List<Move> _my1Moves;

    /// <summary>
    /// Subsets of _my1Moves and _my2Moves that findRubbish flags; their counts decide where
    /// SendMove's candidate loops stop.
    /// </summary>
    List<Move> _rubbish1Moves;
    List<Move> _rubbish2Moves;

    /// <summary>
    /// Card values from 0 to 51 that are neither in the bot's hand nor seen played by another seat;
    /// expectedScoreForMove deals these at random to the three opponents.
    /// </summary>
    List<int> _allCardsLeft;
    /// <summary>
    /// Set by SendMove and sent by OnFinished; an empty array is a pass.
    /// </summary>
    int[] _mySelectedMove;

    /// <summary>
    /// _moveTime and _timeLeft only feed the countdown bar: Update shows _timeLeft / _moveTime as
    /// its fill.
    /// </summary>
    float _moveTime = 15;
    float _timeLeft;

    AllSettingsScript _allSettingsScript;

    /// <summary>
    /// Number of playout rounds per candidate in SendMove, equal to the bot level plus one.
    /// </summary>
    int  _botRound;

    public BotState CurrentState
    {
        // Each read and write of _state through this property takes the m_Handle lock; Awake
        // writes the field directly, before the lock object exists.
        get
        {
            BotState state;
            lock (m_Handle)
            {
                state = _state;
            }
            return state;
        }
        set
        {
            lock (m_Handle)
            {
                _state = value;
            }
        }
    }

    /// <summary>
    /// States of one move decision: StartSendingMove sets StartRun, SendMove sets Running and then
    /// Done, and Update sends the move and goes back to Idle. AbortSendingMove, or a SendMove call
    /// out of turn, also returns to Idle.
    /// </summary>
    public enum BotState : byte
    {
        Idle,
        StartRun,
        Running,
        Done,
    }

    BotState _state;

    /// <summary>
    /// Created in Awake, so CurrentState must not be used before Awake runs, because lock on a null
    /// reference throws.
    /// </summary>
    object m_Handle;

    void Awake()
    {
        // Allocates cardsLeft for four seats and all move lists before Start, a deal or a state
        // sync uses them.
        _state = BotState.Idle;

        _allCardsLeft = new List<int>();

        m_Handle = new object();

        cardsLeft = new int[4];
        _my5Moves = new List<Move>();
        _my3Moves = new List<Move>();
        _my2Moves = new List<Move>();
        _my1Moves = new List<Move>();
        _rubbish1Moves = new List<Move>();
        _rubbish2Moves = new List<Move>();
    }

    // Use this for initialization
    void Start()
    {

        // Shows this player's info in its UI panel when one is assigned.
        if (playerInfoUI)
        {

            playerInfoUI.SetPlayerInfo(this);
        }

        // The settings object is looked up by name; if it is found, level changes update _botRound
        // later. The stored level is applied whether or not it is found.
        GameObject topBar = GameObject.Find("1TopBar");
        if (topBar)
        {
            _allSettingsScript = topBar.GetComponent<AllSettingsScript>();
            _allSettingsScript.BotLevelChanged += new BotLevelHandler(ChangeBotLevel);
        }
        ChangeBotLevel(PreferenceHelper.GetBotLevel());
    }

    void OnDestroy()
    {
        if (_allSettingsScript)
        {
            // Removing a new delegate over the same method and target matches the one added in
            // Start, so the handler is detached.
            _allSettingsScript.BotLevelChanged -= new BotLevelHandler(ChangeBotLevel);

        }

    }

    void ChangeBotLevel(int lvl)
    {
        // Example: level 2 gives 3 playout rounds per candidate.
        _botRound = lvl + 1;
    }

    public override void DealtHand(int[] cards)
    {

        // Holds at most 13 dealt cards; a longer array would throw in the copy below.
        int[] newCards = new int[13];
        _allCardsLeft.Clear();

        // A new deal gives every seat 13 cards, and the unseen set starts as all 52 values minus
        // the bot's own cards.
        for (int i = 0; i < 4; i++)
        {
            cardsLeft[i] = 13;
        }

        for (int i = 0; i < 52; i++)
        {
            _allCardsLeft.Add(i);
        }
        for (int i = 0; i < cards.Length; i++)
        {
            newCards[i] = cards[i];
            _allCardsLeft.Remove(cards[i]);
        }

        justPlayed = new CardObject[0];
        myCards = new List<CardObject>(13);

        // Ascending order puts the lowest value at myCards[0], which the lead check below reads,
        // and makes _my1Moves run from lowest to highest card.
        System.Array.Sort(newCards);

        for (int i = 0; i < newCards.Length; i++)
        {
            myCards.Add(new CardObject(newCards[i]));
        }

        AnalyzeHand();

        bool firstTouch = false;
        // With no earlier winner (lastWinner -1), the seat holding card value 0 leads, and next is
        // set here only when that seat is the bot. Otherwise the previous winner leads.
        if (lastWinner == -1)
        {
            if (myCards[0].cardValue == 0)
            {
                next = position;
                firstTouch = true;
            }
        }
        else
        {
            next = lastWinner;
            if (next == position)
            {
                firstTouch = true;
            }
            else
            {
                firstTouch = false;
            }
        }

        // With lastWinner -1, firstMove limits SendMove to moves that contain card 0; GotMove
        // clears it on the first play.
        firstMove = true;

        if (firstTouch)
        {
            // The bot leads freely, so no move is left to beat.
            moveToBeat = null;
        }


        UpdateCardsLeft();
        if (playerInfoUI)
        {
            playerInfoUI.SetPlayedCards(null);
        }

    }

    public override void SendScore(int[] scores, int[] cards, int[] achievementIds, float[] scoreMultiplier, float[] scoreInsurance, int pointMultiplier, bool didNotDingDai)
    {
        // A positive result adds it times the seat's multiplier and extends the streak; a zero or
        // negative result adds it times the insurance factor and resets the streak. Example: 10 ×
        // 1.5 adds 15; -7 × 0.5 = -3.5, which the int cast truncates to -3.
        if (scores[position] > 0)
        {

            score += (int)(scores[position] * scoreMultiplier[position]);
            streak++;
        }
        else
        {

            score += (int)(scores[position] * scoreInsurance[position]);
            streak = 0;

        }

        played++;

        if (playerInfoUI)
        {
            playerInfoUI.SetScoreAndRounds(score, played, streak);
        }

    }
    public void setCurrentGameState(int position, int next, int[] cardsLeft, int[] moveToBeat,
                        int consecutivePass, int[] cards, int lastWinner, bool midGame, int[] allCardsLeft, int[] tablecard)
    {
        // Resyncs from a full snapshot. The base call stores the shared fields, then AnalyzeHand
        // rebuilds the move lists from myCards.
        base.setCurrentGameState(position, next, cardsLeft, moveToBeat,
                            consecutivePass, cards, lastWinner, tablecard);

        AnalyzeHand();

        // The snapshot's remaining cards, minus the bot's own, become the unseen set that the
        // playouts deal to opponents.
        _allCardsLeft.Clear();

        for (int i = 0; i < allCardsLeft.Length; i++)
        {
            _allCardsLeft.Add(allCardsLeft[i]);
        }

        for (int i = 0; i < cards.Length; i++)
        {
            _allCardsLeft.Remove(cards[i]);
        }

        UpdateCardsLeft();
        // If the snapshot is mid-game and it is the bot's turn, a decision starts at once, with
        // the connector's first-move or normal time limit. Otherwise the table cards are shown.
        if (midGame && next == position)
        {
            if (playerInfoUI)
            {
                playerInfoUI.SetPlayedCards(null);
            }
            if (firstMove)
            {
                StartSendingMove(_connector.firstMoveTime);
            }
            else
            {
                StartSendingMove(_connector.oneMoveTime);
            }
        }
        else
        {
            if (playerInfoUI)
            {
                playerInfoUI.SetPlayedCards(tablecard);
            }

        }
    }

    void AnalyzeHand()
    {
        // Lists every combination of up to five cards in index order, using testlist as a stack:
        // each loop pushes a card, tests the stack, goes deeper, then pops. A 13-card hand gives
        // 13 singles and tests 78 pairs, 286 triples and 1287 five-card sets.
        _my5Moves.Clear();
        _my3Moves.Clear();
        _my2Moves.Clear();
        _my1Moves.Clear();
        int score = -1;

        List<int> testlist = new List<int>();
        for (int i = 0; i < myCards.Count; i++)
        {
            testlist.Add(myCards[i].cardValue);
            // Every single is kept, and its score is its card value.
            Move singleMove = new Move(testlist, myCards[i].cardValue);

            _my1Moves.Add(singleMove);

            for (int j = i + 1; j < myCards.Count; j++)
            {
                testlist.Add(myCards[j].cardValue);
                score = Big2Rules.isPair(testlist.ToArray());

                if (score > -1)
                {
                    _my2Moves.Add(new Move(testlist, score));
                }

                for (int k = j + 1; k < myCards.Count; k++)
                {
                    testlist.Add(myCards[k].cardValue);
                    score = Big2Rules.isThreeOfAKind(testlist.ToArray());

                    if (score > -1)
                    {
                        _my3Moves.Add(new Move(testlist, score));
                    }

                    // The m loop only adds a fourth card on the way to five; four-card sets are
                    // never scored.
                    for (int m = k + 1; m < myCards.Count; m++)
                    {
                        testlist.Add(myCards[m].cardValue);
                        for (int n = m + 1; n < myCards.Count; n++)
                        {
                            testlist.Add(myCards[n].cardValue);




                            score = Big2Rules.scoreForFiveCards(testlist.ToArray());

                            if (score > -1)
                            {
                                _my5Moves.Add(new Move(testlist, score));
                            }

                            // Each RemoveAt pops the card its own loop pushed, so testlist is back
                            // to the shorter prefix when the enclosing loop moves on.
                            testlist.RemoveAt(testlist.Count - 1);
                        }
                        testlist.RemoveAt(testlist.Count - 1);
                    }

                    testlist.RemoveAt(testlist.Count - 1);

                }
                testlist.RemoveAt(testlist.Count - 1);
            }
            testlist.RemoveAt(testlist.Count - 1);
        }

        // Rubbish flags are refreshed against the new lists.
        findRubbish();
    }


    void findRubbish()
    {


        // A single is rubbish when its card is 43 or lower and no pair or five-card move uses it.
        // A pair is rubbish when its first card is 39 or lower, no triple shares its first card,
        // and no five-card move other than a full house shares a card with it.
        _rubbish1Moves.Clear();
        foreach (Move move1 in _my1Moves)
        {
            //find single that is rubbish
            if (move1._cards[0] > 43)
            {
                // Cards above 43 are never rubbish, even if an earlier pass flagged them.
                move1._rubbish = false;
                continue;
            }
            else if (move1._rubbish)
            {
                // GotMove calls findRubbish again after each play, so a single flagged in an
                // earlier pass stays rubbish without being rechecked.
                _rubbish1Moves.Add(move1);
                continue;
            }
            

            // The single starts as rubbish and loses the flag if any pair or five-card move
            // contains it.
            move1._rubbish = true;
            //check pairs and fivecards

            foreach (Move move2 in _my2Moves)
            {
                if (move2.containsCard(move1._cards[0]))
                {
                    move1._rubbish = false;
                    break;
                }

            }
            if (move1._rubbish)
            {
                foreach (Move move5 in _my5Moves)
                {
                    if (move5.containsCard(move1._cards[0]))
                    {
                        move1._rubbish = false;
                        break;
                    }
                }
            }


            if (move1._rubbish)
            {
                //move1 is a rubbish
                _rubbish1Moves.Add(move1);

            }

        }

        _rubbish2Moves.Clear();
        foreach (Move move2 in _my2Moves)
        {
            if (move2._cards[0] > 39)
            {
                move2._rubbish = false;
                continue;
            }
            else if (move2._rubbish)
            {
                _rubbish2Moves.Add(move2);
                continue;
            }
            move2._rubbish = true;
            // Both flags start true; only a triple holding the pair's first card clears them both.
            move2._rubbishPairForFullHouse = true;
            foreach (Move move3 in _my3Moves)
            {
                if (move3.containsCard(move2._cards[0]))
                {
                    move2._rubbish = false;
                    move2._rubbishPairForFullHouse = false;
                    break;
                }
            }
            if (move2._rubbish)
            {
                foreach (Move move5 in _my5Moves)
                {
                    // Only the first five-card move that shares a card with the pair counts. A
                    // full house (score 301 to 400) keeps the pair as rubbish filler for it. Any
                    // other five-card move clears _rubbish but leaves _rubbishPairForFullHouse
                    // true.
                    if (move5.containsCard(move2._cards[0]) || move5.containsCard(move2._cards[1]))
                    {
                        if (move5._score > 300 && move5._score < 401)
                        { //it's a full house
                            move2._rubbishPairForFullHouse = true;
                        }
                        else

                        {
                            move2._rubbish = false;
                        }

                        break;
                    }
                }
            }
            
            if (move2._rubbish)
            {
                //move2 is a rubbish
                _rubbish2Moves.Add(move2);
            }
        }


    }
    IEnumerator SendMove()
    {

        Debug.Log("Send move called!!!");
        // Picks a move in three cases: the first lead of the first deal, a free lead, or a follow
        // to a 1, 2, 3 or 5 card move. It then prunes full houses and chooses directly or by
        // playouts, yielding once per playout round so the work spreads over frames.
        CurrentState = BotState.Running;

        // Out of turn it returns to Idle without choosing, so Update never sends a move.
        if (next != position)
        {
            Debug.LogError("Send move next = " + next + " position = " + position);
            CurrentState = BotState.Idle;
            yield break;
        }

        List<Move> my1Avail = new List<Move>();
        List<Move> my2Avail = new List<Move>();
        List<Move> my3Avail = new List<Move>();
        List<Move> my5Avail = new List<Move>();
        List<Move> available = new List<Move>();
        // A pass has no cards and score -1; choosing it leaves _mySelectedMove empty.
        Move pass = new Move(new List<int>(), -1);
        bool okToPass = false;
        bool foundRubbish = false;

        // The opening lead may offer only the first move of each size that contains card 0; for
        // singles that is card 0 itself.
        if (firstMove && lastWinner == -1)
        {
            foreach (Move move1 in _my1Moves)
            {
                if (move1.containsCard(0))
                {
                    available.Add(move1);
                    my1Avail.Add(move1);
                    break;
                }
            }
            foreach (Move move2 in _my2Moves)
            {
                if (move2.containsCard(0))
                {
                    available.Add(move2);
                    my2Avail.Add(move2);
                    break;
                }
            }
            foreach (Move move3 in _my3Moves)
            {
                if (move3.containsCard(0))
                {
                    available.Add(move3);
                    my3Avail.Add(move3);
                    break;
                }
            }
            foreach (Move move5 in _my5Moves)
            {
                if (move5.containsCard(0))
                {
                    available.Add(move5);
                    my5Avail.Add(move5);
                    break;
                }
            }
        }
        else if (consecutivePass == 3 || moveToBeat == null || moveToBeat.Length == 0)
        {
            // On a free lead with the next seat down to one card, the only single offered is the
            // last in _my1Moves, the highest when the hand is sorted.
            if (cardsLeft[(position + 1) % 4] == 1)
            {
                Move move1 = _my1Moves[_my1Moves.Count - 1];
                available.Add(move1);
                my1Avail.Add(move1);
            }
            else
            {

                foundRubbish = false;
                // Singles are offered from the front of the list. If more than one rubbish single
                // exists, the list stops at the first rubbish one. Example: rubbish singles at
                // indexes 0 and 2 mean only index 0 is offered; with a single rubbish card, every
                // single is offered.
                foreach (Move move1 in _my1Moves)
                {
                    if (move1._rubbish)
                    {
                        foundRubbish = true;
                    }
                    available.Add(move1);
                    my1Avail.Add(move1);
                    if (foundRubbish && _rubbish1Moves.Count > 1)
                    {
                        break;
                    }
                }
            }

            foundRubbish = false;
            // Pairs are offered up to and including the first rubbish pair. With exactly two cards
            // left, clearing before the add leaves the pair that empties the hand as the only
            // candidate; triples and five-card moves do the same with 3 and 5 cards.
            foreach (Move move2 in _my2Moves)
            {
                if (myCards.Count == 2)
                {
                    available.Clear();
                }
                if (move2._rubbish)
                {
                    foundRubbish = true;
                }


                available.Add(move2);
                my2Avail.Add(move2);
                if (foundRubbish)
                {
                    break;
                }
            }
            foreach (Move move3 in _my3Moves)
            {
                if (myCards.Count == 3)
                {
                    available.Clear();
                }

                available.Add(move3);
                my3Avail.Add(move3);
            }
            // Every five-card move is offered on a free lead, and so is every triple above.
            foreach (Move move5 in _my5Moves)
            {
                if (myCards.Count == 5)
                {
                    available.Clear();
                }
                available.Add(move5);
                my5Avail.Add(move5);
            }
        }
        else
        {
            bool found = false;
            bool foundWinning = false;
            // When following, a candidate must score above the table's move, using the same
            // scoring functions as the bot's own moves.
            int scoreToBeat = -1;

            switch (moveToBeat.Length)
            {
                case 1:
                    // With the next seat at one card, only the highest single is tried, and if it
                    // can't beat the table, pass is the only candidate.
                    if (cardsLeft[(position + 1) % 4] == 1)
                    {
                        Move move1 = _my1Moves[_my1Moves.Count - 1];
                        //see if the big card is bigger than movetobeat area[0]
                        if (move1._score > moveToBeat[0])
                        {
                            available.Add(move1);
                            my1Avail.Add(move1);
                        }
                        else
                        {
                            available.Add(pass);
                            okToPass = true;
                        }

                    }
                    else
                    {

                        // A single's score is its card value, so it is compared straight with the
                        // table card. The list stops as on a free lead. Pass is allowed unless a
                        // rubbish single was found or the last card wins.
                        foreach (Move move1 in _my1Moves)
                        {
                            if (move1._score > moveToBeat[0])
                            {
                                if (move1._rubbish)
                                {
                                    foundRubbish = true;
                                }
                                if (myCards.Count == 1)
                                {
                                    foundWinning = true;
                                }

                                available.Add(move1);
                                my1Avail.Add(move1);
                                if (foundRubbish && _rubbish1Moves.Count > 1)
                                {
                                    break;
                                }
                            }
                            
                        }
                        if (!foundWinning && !foundRubbish)
                        {
                            available.Add(pass);
                            okToPass = true;
                        }
                    }

                    break;
                case 2:
                    // A second rubbish pair is skipped. The loop ends after the first rubbish pair
                    // when more than one exists. Pass is withheld if the pair wins, if a rubbish
                    // pair was found, or if the next seat has one card, a beating pair exists and
                    // two passes have already been made.
                    scoreToBeat = Big2Rules.isPair(moveToBeat);
                    foreach (Move move2 in _my2Moves)
                    {
                        if (move2._score > scoreToBeat)
                        {
                            if (move2._rubbish)
                            {
                                if (foundRubbish)
                                {
                                    continue;
                                }
                                foundRubbish=true;
                            }
                            if (myCards.Count == 2)
                            {
                                available.Clear();
                                foundWinning = true;
                            }

                            available.Add(move2);
                            my2Avail.Add(move2);
                            found = true;
                            if (foundRubbish && _rubbish2Moves.Count > 1)
                            {
                                break;
                            }
                        }
                        
                    }
                    if (!foundWinning && !(cardsLeft[(position + 1) % 4] == 1 && found && consecutivePass == 2) && !foundRubbish)
                    {
                        available.Add(pass);
                        okToPass = true;
                    }

                    break;
                case 3:
                    // Triples have no rubbish handling; pass is withheld only on a win or under
                    // the next-seat rule.
                    scoreToBeat = Big2Rules.isThreeOfAKind(moveToBeat);
                    foreach (Move move3 in _my3Moves)
                    {
                        if (move3._score > scoreToBeat)
                        {
                            if (myCards.Count == 3)
                            {
                                available.Clear();
                                foundWinning = true;
                            }

                            available.Add(move3);
                            my3Avail.Add(move3);
                            found = true;
                        }

                    }
                    if (!foundWinning && !(cardsLeft[(position + 1) % 4] == 1 && found && consecutivePass == 2))
                    {
                        available.Add(pass);
                        okToPass = true;
                    }
                    break;
                case 5:
                    // Same pass rule as for triples.
                    scoreToBeat = Big2Rules.scoreForFiveCards(moveToBeat);
                    foreach (Move move5 in _my5Moves)
                    {
                        // Equal scores are allowed only when Big2Rules.canPlay returns Valid for the
                        // two hands.
                        if (move5._score > scoreToBeat ||
                            (move5._score == scoreToBeat && Big2Rules.canPlay(move5._cards, moveToBeat) == Big2Rules.Big2ErrorCode.Valid)
                            )
                        {
                            if (myCards.Count == 5)
                            {
                                available.Clear();
                                foundWinning = true;
                            }

                            available.Add(move5);
                            my5Avail.Add(move5);
                            found = true;
                        }

                    }
                    if (!foundWinning && !(cardsLeft[(position + 1) % 4] == 1 && found && consecutivePass == 2))
                    {
                        available.Add(pass);
                        okToPass = true;
                    }

                    break;
                default:
                    Debug.Log("S12353 wrong number of cards for bot");
                    throw new System.Exception("S12353 wrong number of cards for bot");
            }
        }
        //remove fullhouses with rubbish pairs

        List<Move> leftover = new List<Move>();
        // Full houses are taken out of both lists, and only those collected in leftover are put
        // back, at the end of the lists. For a score that has a full house whose pair rank matches
        // a pair flagged _rubbishPairForFullHouse, just that first full house is kept. Otherwise
        // every full house of that score is added back.
        List<Move> fullhouses = new List<Move>();
        // Example: two full houses share score 350 and two share 360. If the pair rank of a 350
        // one matches a pair flagged _rubbishPairForFullHouse, only the first such 350 full house
        // comes back, while both 360 ones come back.
        List<int> fhscores = new List<int>();
        foreach (Move move5 in my5Avail)
        {
            if (move5._score > 300 && move5._score < 401)            //it's a full house
            {
                fullhouses.Add(move5);
                if (!fhscores.Contains(move5._score))
                {
                    fhscores.Add(move5._score);
                }
            }
        }

        for (int i = 0; i < fhscores.Count; i++)
        {
            bool foundRubbishPair = false;
            foreach (Move move5 in fullhouses)
            {
                if (fhscores[i] == move5._score)
                {
                    int pairRank = Big2Rules.pairRankForFullHouse(move5._cards);
                    foreach (Move movePair in _my2Moves)
                    {
                        if (Big2Rules.getRank(movePair._cards[0]) == pairRank &&
                            movePair._rubbishPairForFullHouse)
                        {
                            foundRubbishPair = true;
                            leftover.Add(move5);
                            break;
                        }
                    }
                }
                if (foundRubbishPair)
                {
                    break;
                }
            }
            if (!foundRubbishPair)
            {
                //add back
                foreach (Move move5 in fullhouses)
                {
                    if (fhscores[i] == move5._score)
                    {
                        leftover.Add(move5);
                    }
                }
            }

        }
        // Kept full houses end up at the end of both lists, which can change which five-card move
        // is my5Avail[0] in the suggestions branch.
        foreach (Move move5 in fullhouses)
        {
            my5Avail.Remove(move5);
            available.Remove(move5);
        }
        foreach (Move move5 in leftover)
        {
            my5Avail.Add(move5);
            available.Add(move5);
        }

        double maxScore = -100;
        int maxIndex = -1;
        System.DateTime start = System.DateTime.Now;

        // A single candidate, such as a forced pass or a move that empties the hand, is taken
        // without playouts.
        if (available.Count == 1)
        {
            maxIndex = 0;
            _mySelectedMove = available[0]._cards;
            //move directly
        }
        else if (available.Count > 8 && _allCardsLeft.Count > 25)
        {
            // With more than 8 candidates and more than 25 unseen cards, only pass (if allowed)
            // and the first candidate of each size are evaluated: at most five suggestions.
            List<Move> suggestions = new List<Move>();
            if (okToPass)
            {
                suggestions.Add(pass);
            }
            if (my1Avail.Count > 0)
            {
                suggestions.Add(my1Avail[0]);
            }
            if (my2Avail.Count > 0)
            {
                suggestions.Add(my2Avail[0]);
            }
            if (my3Avail.Count > 0)
            {
                suggestions.Add(my3Avail[0]);
            }
            if (my5Avail.Count > 0)
            {
                suggestions.Add(my5Avail[0]);
            }

            double[] scoreArr = new double[suggestions.Count];

            for (int j = 0; j < suggestions.Count; j++)
            {
                // Every total starts at 200; the same offset for all leaves the ranking unchanged.
                scoreArr[j] = 200;

            }
            bool foundWinning = false;
            // Each round runs one playout per suggestion and then yields a frame. It stops after
            // _botRound rounds or 4 seconds. A suggestion that uses all remaining cards wins at
            // once and is chosen.
            for (int i = 0; i < _botRound && (System.DateTime.Now - start).TotalSeconds < 4; i++)
            {
                if (foundWinning)
                {
                    break;
                }

                for (int j = 0; j < suggestions.Count; j++)
                {
                    if (suggestions[j]._cards.Length == myCards.Count)
                    {
                        maxIndex = j;
                        foundWinning = true;
                        break;
                    }

                    double score = expectedScoreForMove(suggestions[j]._cards);
                    scoreArr[j] = score + scoreArr[j];
                }

                yield return null;
            }

            if (!foundWinning)
            {
                maxScore = -100 * _botRound;  //least possible to be lowest
                // Picks the highest summed score; because the comparison is strict, ties keep the
                // earlier suggestion.
                for (int i = 0; i < suggestions.Count; i++)
                {
                    if (scoreArr[i] > maxScore)
                    {
                        maxScore = scoreArr[i];
                        maxIndex = i;
                    }
                }
            }


            _mySelectedMove = suggestions[maxIndex]._cards;

        }
        else
        {

            // Every candidate is evaluated here. The loop also ends when CurrentState leaves
            // Running, for example after AbortSendingMove.
            double[] scoreArr = new double[available.Count];
            for (int i = 0; i < available.Count; i++)
            {
                scoreArr[i] = 0;
            }

            bool foundWinning = false;
            for (int round = 0; round < _botRound && (System.DateTime.Now - start).TotalSeconds< 4 && 
                CurrentState==BotState.Running; round++)
            {
                for (int i = 0; i < available.Count; i++)
                {
                    // Playing the whole hand wins the deal, so it is chosen without more playouts.
                    if (available[i]._cards.Length == myCards.Count)
                    {
                        maxIndex = i;
                        foundWinning = true;
                        break;
                    }

                    double score = expectedScoreForMove(available[i]._cards);
                    scoreArr[i] = score + scoreArr[i];
                }
                if (foundWinning)
                {
                    break;
                }
                yield return null;
            }

            if (!foundWinning)
            {
                maxScore = -100 * _botRound;  //least possible to be lowest
                for (int i = 0; i < available.Count; i++)
                {
                    if (scoreArr[i] > maxScore)
                    {
                        maxScore = scoreArr[i];
                        maxIndex = i;
                    }
                }
            }


            _mySelectedMove = available[maxIndex]._cards;
        }

        // When the decision took under one second, a 0.3 second pause comes before Done.
        if ((System.DateTime.Now - start).TotalSeconds < 1)
        {
            yield return new WaitForSeconds(0.3f);
        }
        // Update sees Done on a later frame, sends the move and returns to Idle.
        CurrentState = BotState.Done;
    }





    double expectedScoreForMove(int[] testmove)
    {


        // Runs one random playout. Seat 0 is the bot's hand minus testmove, and the unseen cards,
        // shuffled, go to the three following seats by their current card counts. MiniGamePlayer
        // seats then play from the next seat until one plays out its hand. The result scores that
        // end from the bot's side.
        List<List<int>> allCards = new List<List<int>>();

        List<int> tempCards = new List<int>();
        foreach (CardObject card in myCards)
        {
            tempCards.Add(card.cardValue);
        }

        foreach (int card in testmove)
        {
            tempCards.Remove(card);
        }

        allCards.Add(tempCards);

        List<int> unseenCards = new List<int>();
        foreach (int card in _allCardsLeft)
        {
            unseenCards.Add(card);

        }

        System.Random r = new System.Random();


        // Fisher–Yates shuffle: r.Next(n) + i picks an index from i to unseenCards.Count - 1, so every
        // order of the unseen cards is equally likely.
        for (int i = 0; i < unseenCards.Count; i++)
        {
            int n = unseenCards.Count - i;
            int rn = r.Next(n) + i;
            int k = unseenCards[i];
            unseenCards[i] = unseenCards[rn];
            unseenCards[rn] = k;
        }


        // Seat j stands for table seat (position + j) % 4 and takes its cards from the end of the
        // shuffled list. Example: position 2 and j = 1 use cardsLeft[3]. Precondition: the unseen
        // set holds at least the opponents' total count, otherwise the index -1 read throws.
        for (int j = 1; j < 4; j++)
        {
            tempCards = new List<int>();

            for (int i = 0; i < cardsLeft[(position + j) % 4]; i++)
            {
                tempCards.Add(unseenCards[unseenCards.Count - 1]);
                unseenCards.RemoveAt(unseenCards.Count - 1);
            }
            allCards.Add(tempCards);
        }


        List<MiniGamePlayer> minis = new List<MiniGamePlayer>();
        for (int i = 0; i < 4; i++)
        {
            MiniGamePlayer mgp = new MiniGamePlayer(allCards[i]);

            minis.Add(mgp);
        }

        bool inPlay = true;

        // pos starts at 1 because seat 0 has just made testmove.
        int pos = 1;

        int pass = consecutivePass;

        List<int> movetobeat = new List<int>();
        //set up move to beat

        if (testmove.Length == 0)        //last player passed
        {
            // When the bot passes, the table move still stands, and a third pass clears it so the
            // next seat leads freely.
            movetobeat.Clear();
            if (moveToBeat != null)
            {
                for (int i = 0; i < moveToBeat.Length; i++)
                {
                    movetobeat.Add(moveToBeat[i]);
                }
            }
            pass++;
            if (pass == 3)               //next player new move but only if not first move
            {
                pass = 0;
                movetobeat.Clear();
            }

        }
        else
        {
            // Otherwise the bot's cards become the move to beat.
            movetobeat.Clear();
            foreach (int card in testmove)
            {
                movetobeat.Add(card);
            }
            pass = 0;               //last player new move
        }


        int rounds = 0;

        while (inPlay)
        {
            // Each seat sees the move to beat, whether the seat after it holds one card, and the
            // pass count; an empty result is a pass. The loop ends only when a seat that played
            // has no cards left. rounds counts each time play comes back to seat 0.
            bool lastCard = ((minis[(pos + 1) % 4].getCardsLeft()) == 1);
            int[] move = minis[pos].getMove(movetobeat, lastCard, pass);
            if (move.Length == 0)
            {
                pass++;
                if (pass == 3)
                {
                    movetobeat.Clear();
                    pass = 0;
                }
            }
            else
            {
                if (minis[pos].getCardsLeft() == 0)
                {
                    inPlay = false;
                }
                movetobeat.Clear();
                foreach (int card in move)
                {
                    movetobeat.Add(card);
                }
                pass = 0;

            }
            pos = (pos + 1) % 4;
            if (pos == 0)
            {
                rounds++;
            }
        }

        // Base 52: if the bot went out, each opponent's penalty for cards left is added; otherwise
        // the bot's own penalty is subtracted. Each full round multiplies by 0.95. Example: 60
        // after two rounds gives 60 × 0.9025 = 54.15.
        double score = 52;

        MiniGamePlayer mgp1 = minis[0];

        if (mgp1.getCardsLeft() == 0)
        {
            for (int i = 1; i < 4; i++)
            {
                score = score + Big2Rules.scoreForCardsLeft(minis[i].getCardsLeft());
            }
        }
        else
        {
            score = score - Big2Rules.scoreForCardsLeft(mgp1.getCardsLeft());
        }
        for (int i = 0; i < rounds; i++)
        {
            score = score * 0.95;
        }
        return score;
    }




    public override void GotTable(string tablename, int position)
    {
    }

    public override void GotMove(int pos, int remaining, int[] cards, int[] achievementIds, int pointMultiplier)
    {
        // Applies a play or pass by seat pos to the hand, the unseen set, the pass count, the move
        // to beat and the turn order.
        int i, j;
        firstMove = false;
        cardsLeft[pos] = remaining;

        if (pos == position)
        {
            for (i = 0; i < cards.Length; i++)
            {
                // The bot's own played cards leave the hand and every move list that contains
                // them.
                myCards.Remove(new CardObject(cards[i]));


                foreach (Move move1 in _my1Moves)
                {

                    if (move1.containsCard(cards[i]))
                    {
                        // break right after the removal stops the enumerator before it is used on
                        // the changed list, which would throw; each card is in at most one single.
                        _my1Moves.Remove(move1);
                        break;
                    }
                }

                // Pairs, triples and five-card moves are collected first and removed after the
                // loop, because removing inside foreach would throw.
                List<Move> toremoves = new List<Move>();
                foreach (Move move2 in _my2Moves)
                {
                    if (move2.containsCard(cards[i]))
                    {
                        toremoves.Add(move2);
                    }
                }
                foreach (Move move2 in toremoves)
                {
                    _my2Moves.Remove(move2);
                }

                toremoves.Clear();
                foreach (Move move3 in _my3Moves)
                {
                    if (move3.containsCard(cards[i]))
                    {
                        toremoves.Add(move3);
                    }
                }
                foreach (Move move3 in toremoves)
                {
                    _my3Moves.Remove(move3);
                }
                toremoves.Clear();

                foreach (Move move5 in _my5Moves)
                {
                    if (move5.containsCard(cards[i]))
                    {
                        toremoves.Add(move5);
                    }
                }
                foreach (Move move5 in toremoves)
                {
                    _my5Moves.Remove(move5);
                }
                toremoves.Clear();

            }

            // Rubbish flags are rechecked for the smaller hand.
            findRubbish();

            SetPlayedCards(cards);
            UpdateCardsLeft();

        }
        // Only other seats' cards leave the unseen set; the bot's own cards were never in it.
        if (pos != position)
        {
            for (i = 0; i < cards.Length; i++)
            {
                _allCardsLeft.Remove(cards[i]);

            }
        }
        cardsLeft[pos] = remaining;
        int numOfCards = cards.Length;
        if (numOfCards == 0)
        {
            // Three passes in a row clear the move to beat, so the next SendMove takes the
            // free-lead path.
            consecutivePass++;
            if (consecutivePass == 3)
            {
                moveToBeat = null;
            }
        }
        else
        {
            consecutivePass = 0;
            moveToBeat = new int[cards.Length];
            for (j = 0; j < cards.Length; j++)
            {
                moveToBeat[j] = cards[j];
            }
        }

        next = (pos + 1) % 4;

        // (position - pos + 4) % 4 == 1 means pos is the seat just before the bot. Example:
        // position 0 and pos 3 give (0 - 3 + 4) % 4 = 1.
        if ((position - pos + 4) % 4 == 1 && playerInfoUI)
        {
            playerInfoUI.SetPlayedCards(null);
        }

        if (remaining == 0)
        {
            // When a seat runs out, no one is next, and lastWinner makes that seat lead in the
            // next DealtHand.
            next = -1;
            lastWinner = pos;
            moveToBeat = null;
            UpdateCardsLeft();
            return;
        }


    }

    public override void RejectedMove(bool shouldResend, string reason)
    {
        // Only logs the reason; state stays as it is and no move is resent.
        Debug.Log("TODO : Bot Rejected Move " + reason);

    }

    public void StartSendingMove(float timeAllowed)
    {
        // Resets the countdown and shows the bar full. A decision still in progress is aborted
        // first. StartRun then makes Update start SendMove on a later frame.
        _moveTime = timeAllowed;
        _timeLeft = _moveTime;
        if (playerInfoUI)
        {
            playerInfoUI.ShowCountDown();
            playerInfoUI.SetCountDownPercentage(1);
        }
        if (CurrentState != BotState.Idle)
        {
            Debug.LogError("We are still in sending move and another has begun");
            AbortSendingMove();
        }
        CurrentState = BotState.StartRun;
    }

    public void AbortSendingMove()
    {
        Debug.Log("We got interrupted?? why??");
        // StopCoroutine with a name only stops coroutines started by name, which is how Update
        // starts SendMove.
        StopCoroutine("SendMove");
        CurrentState = BotState.Idle;
    }

    // Update is called once per frame
    void Update()
    {
        if (CurrentState == BotState.StartRun)
        {
            // StartCoroutine runs SendMove at once up to its first yield, and SendMove sets
            // Running before any yield, so the next frame does not start it again.
            StartCoroutine("SendMove");


        }
        else if (CurrentState == BotState.Done)
        {
            OnFinished();
            CurrentState = BotState.Idle;
        }
        else if(CurrentState == BotState.Running){
            // Only the bar reads _timeLeft; the decision ends through its own round and 4-second
            // limits.
            _timeLeft -= Time.deltaTime;
            if (playerInfoUI)
            {
                playerInfoUI.SetCountDownPercentage(_timeLeft / _moveTime);
            }
        }
    }

    protected void OnFinished()
    {
        if (playerInfoUI)
        {
            // Hides the countdown and sends the selected cards for this seat; an empty array sends
            // a pass.
            playerInfoUI.HideCountDown();
        }
        _connector.sendMove(position, _mySelectedMove);
    }
}
