using UnityEngine;


/// <summary>
/// Adds one point to each character linked to the tapped answer over five questions, then picks the
/// character with the highest total.
/// </summary>
public class QuizManager : MonoBehaviour {

    public enum CHARACTER { Maeve, Dolores, Teddy, Bernard, ManInBlack, Hector, DrFord };
    /// <summary>
    /// One counter per CHARACTER value, indexed by its enum position.
    /// </summary>
    private int[] quizSums;
    /// <summary>
    /// The points credited to each character on each question, indexed by question number then
    /// character; used to undo an answer when stepping back.
    /// </summary>
    private int[,] responses;

	private int currQuizNum;
	private int numQuizQuestions = 5;
	private int numCharacterResults = 7;

    public int currQuizNumber
    {
        get { return currQuizNum; }
        set { currQuizNum = value; }
    }

	// Use this for initialization
	void Start () {
		// numCharacterResults must equal the number of CHARACTER values.
		quizSums = new int[numCharacterResults];
        responses = new int[numQuizQuestions, numCharacterResults];
		// -1 means not started until BeginTrackingQuiz sets 0. An answer before that matches no
		// branch but still advances the question.
		currQuizNum = -1;
	}

	public void BeginTrackingQuiz()
	{
		currQuizNumber = 0;
	}

	/// <summary>
	/// An unknown control name adds no points but still advances to the next question.
	/// </summary>
	public void ProcessResponse(string controlName)
	{
		Debug.Log ("Processing question response on: Q" + currQuizNumber);

		if (currQuizNumber == 0) {
			if (controlName.Equals ("AR_Control_Abernathy")) {
				IncrementCharacterSum (CHARACTER.Dolores);
				IncrementCharacterSum (CHARACTER.Teddy);
			} else if (controlName.Equals ("AR_Control_Agave")) {
                IncrementCharacterSum(CHARACTER.DrFord );
            } else if (controlName.Equals ("AR_Control_LasMudas")) {
                IncrementCharacterSum(CHARACTER.Bernard );
                IncrementCharacterSum(CHARACTER.ManInBlack );
			} else if (controlName.Equals ("AR_Control_Pariah")) {
                IncrementCharacterSum(CHARACTER.Hector );
			} else if (controlName.Equals ("AR_Control_PythonPass")) {
				IncrementCharacterSum (CHARACTER.Maeve);
			}
		} else if (currQuizNumber == 1) {
			if (controlName.Equals ("AR_Control_Hate")) {
                IncrementCharacterSum(CHARACTER.ManInBlack );
			} else if (controlName.Equals ("AR_Control_Hope")) {
                IncrementCharacterSum(CHARACTER.Dolores );
                IncrementCharacterSum(CHARACTER.Teddy );
			} else if (controlName.Equals ("AR_Control_Lust")) {
				IncrementCharacterSum (CHARACTER.Hector);
			} else if (controlName.Equals ("AR_Control_Power")) {
				IncrementCharacterSum (CHARACTER.DrFord);
			} else if (controlName.Equals ("AR_Control_Solitude")) {
				IncrementCharacterSum (CHARACTER.Maeve);
			} else if (controlName.Equals ("AR_Control_Truth")) {
                IncrementCharacterSum(CHARACTER.Bernard );
			}
		} else if (currQuizNumber == 2) {
			if (controlName.Equals ("Cowboy_Hat_Black")) {
                IncrementCharacterSum(CHARACTER.ManInBlack );
                IncrementCharacterSum(CHARACTER.Hector );
                IncrementCharacterSum(CHARACTER.DrFord );
			} else if (controlName.Equals ("Cowboy_Hat_White")) {
				IncrementCharacterSum (CHARACTER.Maeve);
				IncrementCharacterSum (CHARACTER.Dolores);
                IncrementCharacterSum(CHARACTER.Teddy );
                IncrementCharacterSum(CHARACTER.Bernard );
			}
		} else if (currQuizNumber == 3) {
			if (controlName.Equals ("AR_Control_Mirror")) {
                IncrementCharacterSum(CHARACTER.Bernard );
                IncrementCharacterSum(CHARACTER.ManInBlack );
			} else if (controlName.Equals ("AR_Control_Cigar")) {
                IncrementCharacterSum(CHARACTER.Teddy );
                IncrementCharacterSum(CHARACTER.DrFord );
			} else if (controlName.Equals ("AR_Control_Bills")) {
				IncrementCharacterSum (CHARACTER.Maeve);
				IncrementCharacterSum (CHARACTER.Hector);
			} else if (controlName.Equals ("AR_Control_Chips")) {
				IncrementCharacterSum (CHARACTER.Dolores);
			}
		} else if (currQuizNumber == 4) {
			if (controlName.Equals ("AR_Control_AceClubs")) {
				IncrementCharacterSum (CHARACTER.Maeve);
			} else if (controlName.Equals ("AR_Control_JackDiamonds")) {
				IncrementCharacterSum (CHARACTER.Teddy);
			} else if (controlName.Equals ("AR_Control_JackSpades")) {
                IncrementCharacterSum(CHARACTER.ManInBlack );
                IncrementCharacterSum(CHARACTER.Bernard );
			} else if (controlName.Equals ("AR_Control_Joker")) {
				IncrementCharacterSum (CHARACTER.Hector);
			} else if (controlName.Equals ("AR_Control_KingSpades")) {
				IncrementCharacterSum (CHARACTER.DrFord);
			} else if (controlName.Equals ("AR_Control_QueenHearts")) {
                IncrementCharacterSum(CHARACTER.Dolores );
			}
		}

		AdvanceQuestion ();
	}

	public void IncrementCharacterSum(CHARACTER character)
	{
		quizSums[(int)character]++;
        responses[currQuizNum, (int)character]++;
		Debug.Log ("Sums: " + quizSums);
	}

    /// <summary>
    /// Steps back one question and removes every point its answer credited. From question 0 the
    /// index drops to -1 and no point is removed.
    /// </summary>
    public void RollBackLastResponse()
    {
        currQuizNum--;
        if (currQuizNum >= 0)
        {
            for (int i = 0; i < numCharacterResults; i++)
            {
                quizSums[i] -= responses[currQuizNum, i];
                responses[currQuizNum, i] = 0;
            }
        }
    }

	/// <summary>
	/// Clamps at 5, one past the last question, so a rollback after the last answer takes back that
	/// answer, and answering past the end scores nothing.
	/// </summary>
	public void AdvanceQuestion()
    {
        currQuizNumber++;

        if (currQuizNumber >= numQuizQuestions)
        {
            currQuizNumber = numQuizQuestions;
        }

        Debug.Log("QuizManager curr Question num: " + currQuizNumber);
    }

	//finds the character with the largest quiz sum
	public CHARACTER ComputeQuizCharacterMatch()
	{
		//Find Max
		int maxQuizChar = 1; // 0: MAEVE, 1: DOLORES, 2: TEDDY, 3: BERNARD, 4: MBlACK, 5: HECTOR, 6: FORD
		// Starts at index 1 and compares with >=, so on a tie the highest index wins. With all
		// sums at 0 the result is DrFord (6).
		int maxValue = quizSums[1];

		for (int i = 0; i < numCharacterResults; i++) {
			if (quizSums [i] >= maxValue) {
				maxQuizChar = i;
				maxValue = quizSums [i];
			}
		}

		return (CHARACTER)maxQuizChar;
	}

	

	// Update is called once per frame
	void Update () {
		
	}
}
