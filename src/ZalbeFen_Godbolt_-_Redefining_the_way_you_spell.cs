/*
 * Builds one language's weighted letter table at a time and draws random letters from it, and also
 * looks up letter values for scoring. Initialize picks a language index and runs one builder. The
 * builder fills parallel arrays of letters and values from 1 to 3, plus three running weight sums:
 * one over all letters, one over vowels only and one over consonants only, then records the
 * totals. Every selector draws a uniform float up to one of those totals and takes the first entry
 * whose running sum reaches it, so each letter is picked in proportion to its own weight. Some
 * variants then walk the table circularly from that entry to apply weight windows, caps or
 * exclusions, and BuildBalancedBoard adds vowel/consonant ratio steering and duplicate limits on
 * top of SelectVowel and SelectConsonant. Initialize must run before any member that reads the
 * arrays, since they are null until then; when a draw fails, it is reported through Bugsnag.Notify
 * and a table entry is returned instead of throwing.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds the tables of a single language; every call to Initialize allocates fresh arrays, so an
/// instance can be switched to another language index and no entries from the previous table
/// remain.
/// </summary>
public class spawnProbability
{
	/// <summary>
	/// Letters of the active table in build order; capacity 33, but only the first TotalLetters
	/// slots are filled and the rest stay '\0'.
	/// </summary>
	private char[] Letter;
	/// <summary>
	/// Vowel subset in the same relative order as Letter; capacity 10, filled up to TotalVows.
	/// </summary>
	private char[] Vow;
	/// <summary>
	/// Consonant subset in the same relative order as Letter; capacity 25, filled up to TotalCons.
	/// </summary>
	private char[] Cons;

	/// <summary>
	/// Running sum over Letter: entry i holds the weights of letters 0 through i, so a letter's own
	/// weight is ProbRange[i] minus ProbRange[i-1]. In EnValues, a gives 8.167 and b gives 9.659.
	/// </summary>
	private float[] ProbRange;
	/// <summary>
	/// Running sum over consonants only, restarted from zero and independent of ProbRange. In
	/// EnValues, b gives 1.492 and c gives 4.274.
	/// </summary>
	private float[] ConsRange;
	/// <summary>
	/// Running sum over vowels only. In EnValues the entries are a 8.167, e 20.869, i 27.835, o
	/// 35.342 and u 38.1.
	/// </summary>
	private float[] VowRange;

	/// <summary>
	/// Language index 0 to 6 chosen in Initialize; it also goes into every Bugsnag failure report.
	/// </summary>
	public int lang;
	/// <summary>
	/// Sum of all letter weights, equal to the last filled ProbRange entry; it is the upper bound
	/// of every whole-table draw. About 99.999 for EnValues.
	/// </summary>
	private float totalPercentageNumber;
	/// <summary>
	/// Sum of vowel weights, equal to the last filled VowRange entry; 38.1 for EnValues.
	/// </summary>
	private float TotalVowNum;
	/// <summary>
	/// Sum of consonant weights, equal to the last filled ConsRange entry; about 61.899 for
	/// EnValues.
	/// </summary>
	private float TotalConsNum;

	/// <summary>
	/// Filled counts of Letter, Vow and Cons. They bound every loop over the tables: 26/5/21 for
	/// EnValues and 33/10/23 for RuValues.
	/// </summary>
	public int TotalLetters, TotalVows, TotalCons;

    /// <summary>
    /// Score of each letter, parallel to Letter, ranging from 1 to 3; read by GetLetterValue and
    /// GetWordValue, and BuildBalancedBoard treats values above 2 as hard.
    /// </summary>
    private int[] LetterVal;

	/// <summary>
	/// Leaves every array null and every total zero; Initialize has to be called before selecting
	/// or looking up letters.
	/// </summary>
	public spawnProbability()
	{
	}

    /// <summary>
    /// Rebuilds the tables for one language. A negative argument, the default, reads the index from
    /// DataControl.Instance.GetLang(), and any other value is used as given. Arrays are reallocated
    /// on each call, so earlier letters cannot survive into the new table.
    /// </summary>
    public void Initialize(int langToInit = -1)
    {
        if (langToInit < 0) lang = DataControl.Instance.GetLang();
        else lang = langToInit;

        // Capacities fit the largest builder: RuValues writes exactly 33 letters and 10 vowels,
        // and 23 is the most consonants any builder writes. A builder that wrote more entries than
        // these sizes would throw IndexOutOfRangeException.
        Letter = new char[33]; LetterVal = new int[33];
        Cons = new char[25];
        Vow = new char[10];
        ProbRange = new float[33]; ConsRange = new float[25]; VowRange = new float[10];


        // An index outside 0 to 6 matches no case. The new arrays then stay '\0' and zero, while
        // totals and counts keep the values they had before, which is zero on a fresh instance.
        switch (lang)
        {
            case 0:
                EnValues();
                break;
            case 1:
                EsValues();
                break;
            case 2:
                RuValues();
                break;
            case 3:
                BrValues();
                break;
            case 4:
                FrValues();
                break;
            case 5:
                DeValues();
                break;
            case 6:
                ItValues();
                break;
        }
    }

    /// <summary>
    /// Fills the a-to-z table of 26 letters. a, e, i, o and u go to the vowel arrays and the other
    /// 21, y included, go to the consonant arrays. Each block follows one recipe: store the letter
    /// and its value, add its weight to the previous ProbRange entry, append it to Vow/VowRange or
    /// Cons/ConsRange with that subset's own running sum, then advance the cursors.
    /// </summary>
    private void EnValues()
	{

		float tmpValue;

		// Write cursors for Letter, Vow and Cons. Each points at the next free slot, so after the
		// last block each equals its array's filled count.
		int cLetter = 0;
		int vow = 0;
		int cons = 0;

        // The first letter seeds ProbRange and VowRange with its bare weight, because there is no
        // entry at index -1 to add to.
        Letter[cLetter] = 'a';
        LetterVal[cLetter] = 1;
        tmpValue = 8.167f;
		ProbRange [cLetter] = tmpValue;
		Vow[vow] = Letter[cLetter];
		VowRange [vow] = tmpValue;
		vow++;
		cLetter++;

        Letter[cLetter] = 'b';
        LetterVal[cLetter] = 2;
        tmpValue = 1.492f;
		ProbRange [cLetter] = ProbRange [cLetter - 1] + tmpValue;
		Cons[cons] = Letter[cLetter];
        // b is the first consonant, so ConsRange starts at b's own weight, 1.492, instead of
        // reading ConsRange[-1]. Any reordering must keep the first vowel and the first consonant
        // written in this seeding form.
        ConsRange[cons] = tmpValue;
        cons++;
        cLetter++;

        Letter[cLetter] = 'c';
        LetterVal[cLetter] = 2;
        tmpValue = 2.782f;
		ProbRange [cLetter] = ProbRange [cLetter - 1] + tmpValue;
		Cons[cons] = Letter[cLetter];
		// The two sums diverge from here: for c, ConsRange becomes 1.492 + 2.782 = 4.274 while
		// ProbRange becomes 9.659 + 2.782 = 12.441.
		ConsRange [cons] = ConsRange [cons - 1] + tmpValue;
		cons++;
		cLetter++;

        Letter[cLetter] = 'd';
        LetterVal[cLetter] = 1;
        tmpValue = 4.253f;
		ProbRange [cLetter] = ProbRange [cLetter - 1] + tmpValue;
		Cons[cons] = Letter[cLetter];
		ConsRange [cons] = ConsRange [cons - 1] + tmpValue;
		cons++;
		cLetter++;

        Letter[cLetter] = 'e';
        LetterVal[cLetter] = 1;
        tmpValue = 12.702f;
		ProbRange [cLetter] = ProbRange [cLetter - 1] + tmpValue;
		Vow[vow] = Letter[cLetter];
		// e continues the vowel sum from a: 8.167 + 12.702 = 20.869.
		VowRange [vow] = VowRange[vow - 1] + tmpValue;
		vow++;
		cLetter++;

        Letter[cLetter] = 'f';
        LetterVal[cLetter] = 2;
        tmpValue = 2.228f;
		ProbRange [cLetter] = ProbRange [cLetter - 1] + tmpValue;
		Cons[cons] = Letter[cLetter];
		ConsRange [cons] = ConsRange [cons - 1] + tmpValue;
		cons++;
		cLetter++;

        Letter[cLetter] = 'g';
        LetterVal[cLetter] = 2;
        tmpValue = 2.015f;
		ProbRange [cLetter] = ProbRange [cLetter - 1] + tmpValue;
		Cons[cons] = Letter[cLetter];
		ConsRange [cons] = ConsRange [cons - 1] + tmpValue;
		cons++;
		cLetter++;

        Letter[cLetter] = 'h';
        LetterVal[cLetter] = 1;
        tmpValue = 6.094f;
		ProbRange [cLetter] = ProbRange [cLetter - 1] + tmpValue;
		Cons[cons] = Letter[cLetter];
		ConsRange [cons] = ConsRange [cons - 1] + tmpValue;
		cons++;
		cLetter++;

        Letter[cLetter] = 'i';
        LetterVal[cLetter] = 1;
        tmpValue = 6.966f;
		ProbRange [cLetter] = ProbRange [cLetter - 1] + tmpValue;
		Vow[vow] = Letter[cLetter];
		VowRange [vow] = VowRange [vow - 1] + tmpValue;
		vow++;
		cLetter++;

        Letter[cLetter] = 'j';
        LetterVal[cLetter] = 3;
        tmpValue = 0.153f;
		ProbRange [cLetter] = ProbRange [cLetter - 1] + tmpValue;
		Cons[cons] = Letter[cLetter];
		ConsRange [cons] = ConsRange [cons - 1] + tmpValue;
		cons++;
		cLetter++;

        Letter[cLetter] = 'k';
        LetterVal[cLetter] = 3;
        tmpValue = 0.772f;
		ProbRange [cLetter] = ProbRange [cLetter - 1] + tmpValue;
		Cons[cons] = Letter[cLetter];
		ConsRange [cons] = ConsRange [cons - 1] + tmpValue;
		cons++;
		cLetter++;

        Letter[cLetter] = 'l';
        LetterVal[cLetter] = 1;
        tmpValue = 4.025f;
		ProbRange [cLetter] = ProbRange [cLetter - 1] + tmpValue;
		Cons[cons] = Letter[cLetter];
		ConsRange [cons] = ConsRange [cons - 1] + tmpValue;
		cons++;
		cLetter++;

        Letter[cLetter] = 'm';
        LetterVal[cLetter] = 2;
        tmpValue = 2.406f;
		ProbRange [cLetter] = ProbRange [cLetter - 1] + tmpValue;
		Cons[cons] = Letter[cLetter];
		ConsRange [cons] = ConsRange [cons - 1] + tmpValue;
		cons++;
		cLetter++;

        Letter[cLetter] = 'n';
        LetterVal[cLetter] = 1;
        tmpValue = 6.749f;
		ProbRange [cLetter] = ProbRange [cLetter - 1] + tmpValue;
		Cons[cons] = Letter[cLetter];
		ConsRange [cons] = ConsRange [cons - 1] + tmpValue;
		cons++;
		cLetter++;

        Letter[cLetter] = 'o';
        LetterVal[cLetter] = 1;
        tmpValue = 7.507f;
		ProbRange [cLetter] = ProbRange [cLetter - 1] + tmpValue;
		Vow[vow] = Letter[cLetter];
		VowRange [vow] = VowRange [vow - 1] + tmpValue;
		vow++;
		cLetter++;

        Letter[cLetter] = 'p';
        LetterVal[cLetter] = 2;
        tmpValue = 1.929f;
		ProbRange [cLetter] = ProbRange [cLetter - 1] + tmpValue;
		Cons[cons] = Letter[cLetter];
		ConsRange [cons] = ConsRange [cons - 1] + tmpValue;
		cons++;
		cLetter++;

        Letter[cLetter] = 'q';
        LetterVal[cLetter] = 3;
        tmpValue = 0.095f;
		ProbRange [cLetter] = ProbRange [cLetter - 1] + tmpValue;
		Cons[cons] = Letter[cLetter];
		ConsRange [cons] = ConsRange [cons - 1] + tmpValue;
		cons++;
		cLetter++;

        Letter[cLetter] = 'r';
        LetterVal[cLetter] = 1;
        tmpValue = 5.987f;
		ProbRange [cLetter] = ProbRange [cLetter - 1] + tmpValue;
		Cons[cons] = Letter[cLetter];
		ConsRange [cons] = ConsRange [cons - 1] + tmpValue;
		cons++;
		cLetter++;

        Letter[cLetter] = 's';
        LetterVal[cLetter] = 1;
        tmpValue = 6.327f;
		ProbRange [cLetter] = ProbRange [cLetter - 1] + tmpValue;
		Cons[cons] = Letter[cLetter];
		ConsRange [cons] = ConsRange [cons - 1] + tmpValue;
		cons++;
		cLetter++;

        Letter[cLetter] = 't';
        LetterVal[cLetter] = 1;
        tmpValue = 9.056f;
		ProbRange [cLetter] = ProbRange [cLetter - 1] + tmpValue;
		Cons[cons] = Letter[cLetter];
		ConsRange [cons] = ConsRange [cons - 1] + tmpValue;
		cons++;
		cLetter++;

        Letter[cLetter] = 'u';
        LetterVal[cLetter] = 2;
        tmpValue = 2.758f;
		ProbRange [cLetter] = ProbRange [cLetter - 1] + tmpValue;
		Vow[vow] = Letter[cLetter];
		VowRange [vow] = VowRange [vow - 1] + tmpValue;
		vow++;
		cLetter++;

        Letter[cLetter] = 'v';
        LetterVal[cLetter] = 2;
        tmpValue = 0.978f;
		ProbRange [cLetter] = ProbRange [cLetter - 1] + tmpValue;
		Cons[cons] = Letter[cLetter];
		ConsRange [cons] = ConsRange [cons - 1] + tmpValue;
		cons++;
		cLetter++;

        Letter[cLetter] = 'w';
        LetterVal[cLetter] = 2;
        tmpValue = 2.360f;
		ProbRange [cLetter] = ProbRange [cLetter - 1] + tmpValue;
		Cons[cons] = Letter[cLetter];
		ConsRange [cons] = ConsRange [cons - 1] + tmpValue;
		cons++;
		cLetter++;

        Letter[cLetter] = 'x';
        LetterVal[cLetter] = 3;
        tmpValue = 0.150f;
		ProbRange [cLetter] = ProbRange [cLetter - 1] + tmpValue;
		Cons[cons] = Letter[cLetter];
		ConsRange [cons] = ConsRange [cons - 1] + tmpValue;
		cons++;
		cLetter++;

        Letter[cLetter] = 'y';
        LetterVal[cLetter] = 2;
        tmpValue = 1.974f;
		ProbRange [cLetter] = ProbRange [cLetter - 1] + tmpValue;
		// y is stored with the consonants, so SelectConsonant can return it and SelectVowel never
		// does.
		Cons[cons] = Letter[cLetter];
		ConsRange [cons] = ConsRange [cons - 1] + tmpValue;
		cons++;
		cLetter++;

        Letter[cLetter] = 'z';
        LetterVal[cLetter] = 3;
        tmpValue = 0.074f;
		ProbRange [cLetter] = ProbRange [cLetter - 1] + tmpValue;
		Cons[cons] = Letter[cLetter];
		ConsRange [cons] = ConsRange [cons - 1] + tmpValue;
		cons++;
		cLetter++;

        // Each last running sum becomes a total and each cursor becomes a count: here about 99.999
        // over 26 letters, 38.1 over 5 vowels and 61.899 over 21 consonants. Every selector draws
        // up to these totals, so they must match the last filled entries.
        totalPercentageNumber = ProbRange [cLetter-1];
		TotalVowNum = VowRange [vow - 1];
		TotalConsNum = ConsRange [cons - 1];
		TotalLetters = cLetter;
		TotalVows = vow;
		TotalCons = cons;

	}

	/// <summary>
	/// Same recipe for 27 letters: a to z followed by ñ, with vowels a, e, i, o, u and 22
	/// consonants. Some values differ from EnValues; for example h and q score 2, w scores 3 and u
	/// scores 1.
	/// </summary>
	private void EsValues()
	{

		float tmpValue;

		int cLetter = 0;
		int vow = 0;
		int cons = 0;

        Letter[cLetter] = 'a';
        LetterVal[cLetter] = 1;
        tmpValue = 12.53f;
        ProbRange[cLetter] = tmpValue;
        Vow[vow] = Letter[cLetter];
        VowRange[vow] = tmpValue;
        vow++;
        cLetter++;

        Letter[cLetter] = 'b';
        LetterVal[cLetter] = 2;
        tmpValue = 1.42f;
        ProbRange[cLetter] = ProbRange[cLetter - 1] + tmpValue;
        Cons[cons] = Letter[cLetter];
        // b again seeds ConsRange with its bare weight, as the first consonant of this table.
        ConsRange[cons] = tmpValue;
        cons++;
        cLetter++;

        Letter[cLetter] = 'c';
        LetterVal[cLetter] = 2;
        tmpValue = 4.68f;
		ProbRange [cLetter] = ProbRange [cLetter - 1] + tmpValue;
		Cons[cons] = Letter[cLetter];
		ConsRange [cons] = ConsRange [cons - 1] + tmpValue;
		cons++;
		cLetter++;

        Letter[cLetter] = 'd';
        LetterVal[cLetter] = 1;
        tmpValue = 5.86f;
		ProbRange [cLetter] = ProbRange [cLetter - 1] + tmpValue;
		Cons[cons] = Letter[cLetter];
		ConsRange [cons] = ConsRange [cons - 1] + tmpValue;
		cons++;
		cLetter++;

        Letter[cLetter] = 'e';
        LetterVal[cLetter] = 1;
        tmpValue = 13.68f;
		ProbRange [cLetter] = ProbRange [cLetter - 1] + tmpValue;
		Vow[vow] = Letter[cLetter];
		VowRange [vow] = VowRange [vow - 1] + tmpValue;
		vow++;
		cLetter++;

        Letter[cLetter] = 'f';
        LetterVal[cLetter] = 2;
        tmpValue = .69f;
		ProbRange [cLetter] = ProbRange [cLetter - 1] + tmpValue;
		Cons[cons] = Letter[cLetter];
		ConsRange [cons] = ConsRange [cons - 1] + tmpValue;
		cons++;
		cLetter++;

        Letter[cLetter] = 'g';
        LetterVal[cLetter] = 2;
        tmpValue = 1.01f;
		ProbRange [cLetter] = ProbRange [cLetter - 1] + tmpValue;
		Cons[cons] = Letter[cLetter];
		ConsRange [cons] = ConsRange [cons - 1] + tmpValue;
		cons++;
		cLetter++;

        Letter[cLetter] = 'h';
        LetterVal[cLetter] = 2;
        tmpValue = .70f;
		ProbRange [cLetter] = ProbRange [cLetter - 1] + tmpValue;
		Cons[cons] = Letter[cLetter];
		ConsRange [cons] = ConsRange [cons - 1] + tmpValue;
		cons++;
		cLetter++;

        Letter[cLetter] = 'i';
        LetterVal[cLetter] = 1;
        tmpValue = 6.25f;
		ProbRange [cLetter] = ProbRange [cLetter - 1] + tmpValue;
		Vow[vow] = Letter[cLetter];
		VowRange [vow] = VowRange [vow - 1] + tmpValue;
		vow++;
		cLetter++;

        Letter[cLetter] = 'j';
        LetterVal[cLetter] = 3;
        tmpValue = 0.44f;
		ProbRange [cLetter] = ProbRange [cLetter - 1] + tmpValue;
		Cons[cons] = Letter[cLetter];
		ConsRange [cons] = ConsRange [cons - 1] + tmpValue;
		cons++;
		cLetter++;

        Letter[cLetter] = 'k';
        LetterVal[cLetter] = 3;
        tmpValue = 0.01f;
		ProbRange [cLetter] = ProbRange [cLetter - 1] + tmpValue;
		Cons[cons] = Letter[cLetter];
		ConsRange [cons] = ConsRange [cons - 1] + tmpValue;
		cons++;
		cLetter++;

        Letter[cLetter] = 'l';
        LetterVal[cLetter] = 1;
        tmpValue = 4.97f;
		ProbRange [cLetter] = ProbRange [cLetter - 1] + tmpValue;
		Cons[cons] = Letter[cLetter];
		ConsRange [cons] = ConsRange [cons - 1] + tmpValue;
		cons++;
		cLetter++;

        Letter[cLetter] = 'm';
        LetterVal[cLetter] = 2;
        tmpValue = 3.15f;
		ProbRange [cLetter] = ProbRange [cLetter - 1] + tmpValue;
		Cons[cons] = Letter[cLetter];
		ConsRange [cons] = ConsRange [cons - 1] + tmpValue;
		cons++;
		cLetter++;

        Letter[cLetter] = 'n';
        LetterVal[cLetter] = 1;
        tmpValue = 6.71f;
		ProbRange [cLetter] = ProbRange [cLetter - 1] + tmpValue;
		Cons[cons] = Letter[cLetter];
		ConsRange [cons] = ConsRange [cons - 1] + tmpValue;
		cons++;
		cLetter++;

        Letter[cLetter] = 'o';
        LetterVal[cLetter] = 1;
        tmpValue = 8.68f;
		ProbRange [cLetter] = ProbRange [cLetter - 1] + tmpValue;
		Vow[vow] = Letter[cLetter];
		VowRange [vow] = VowRange [vow - 1] + tmpValue;
		vow++;
		cLetter++;

        Letter[cLetter] = 'p';
        LetterVal[cLetter] = 2;
        tmpValue = 2.51f;
		ProbRange [cLetter] = ProbRange [cLetter - 1] + tmpValue;
		Cons[cons] = Letter[cLetter];
		ConsRange [cons] = ConsRange [cons - 1] + tmpValue;
		cons++;
		cLetter++;

        Letter[cLetter] = 'q';
        LetterVal[cLetter] = 2;
        tmpValue = 0.88f;
		ProbRange [cLetter] = ProbRange [cLetter - 1] + tmpValue;
		Cons[cons] = Letter[cLetter];
		ConsRange [cons] = ConsRange [cons - 1] + tmpValue;
		cons++;
		cLetter++;

        Letter[cLetter] = 'r';
        LetterVal[cLetter] = 1;
        tmpValue = 6.87f;
		ProbRange [cLetter] = ProbRange [cLetter - 1] + tmpValue;
		Cons[cons] = Letter[cLetter];
		ConsRange [cons] = ConsRange [cons - 1] + tmpValue;
		cons++;
		cLetter++;

        Letter[cLetter] = 's';
        LetterVal[cLetter] = 1;
        tmpValue = 7.98f;
		ProbRange [cLetter] = ProbRange [cLetter - 1] + tmpValue;
		Cons[cons] = Letter[cLetter];
		ConsRange [cons] = ConsRange [cons - 1] + tmpValue;
		cons++;
		cLetter++;

        Letter[cLetter] = 't';
        LetterVal[cLetter] = 1;
        tmpValue = 4.63f;
		ProbRange [cLetter] = ProbRange [cLetter - 1] + tmpValue;
		Cons[cons] = Letter[cLetter];
		ConsRange [cons] = ConsRange [cons - 1] + tmpValue;
		cons++;
		cLetter++;

        Letter[cLetter] = 'u';
        LetterVal[cLetter] = 1;
        tmpValue = 3.93f;
		ProbRange [cLetter] = ProbRange [cLetter - 1] + tmpValue;
		Vow[vow] = Letter[cLetter];
		VowRange [vow] = VowRange [vow - 1] + tmpValue;
		vow++;
		cLetter++;

        Letter[cLetter] = 'v';
        LetterVal[cLetter] = 2;
        tmpValue = .9f;
		ProbRange [cLetter] = ProbRange [cLetter - 1] + tmpValue;
		Cons[cons] = Letter[cLetter];
		ConsRange [cons] = ConsRange [cons - 1] + tmpValue;
		cons++;
		cLetter++;

        Letter[cLetter] = 'w';
        LetterVal[cLetter] = 3;
        tmpValue = .02f;
		ProbRange [cLetter] = ProbRange [cLetter - 1] + tmpValue;
		Cons[cons] = Letter[cLetter];
		ConsRange [cons] = ConsRange [cons - 1] + tmpValue;
		cons++;
		cLetter++;

        Letter[cLetter] = 'x';
        LetterVal[cLetter] = 3;
        tmpValue = .22f;
		ProbRange [cLetter] = ProbRange [cLetter - 1] + tmpValue;
		Cons[cons] = Letter[cLetter];
		ConsRange [cons] = ConsRange [cons - 1] + tmpValue;
		cons++;
		cLetter++;

        Letter[cLetter] = 'y';
        LetterVal[cLetter] = 2;
        tmpValue = .90f;
		ProbRange [cLetter] = ProbRange [cLetter - 1] + tmpValue;
		Cons[cons] = Letter[cLetter];
		ConsRange [cons] = ConsRange [cons - 1] + tmpValue;
		cons++;
		cLetter++;

        Letter[cLetter] = 'z';
        LetterVal[cLetter] = 3;
        tmpValue = .52f;
		ProbRange [cLetter] = ProbRange [cLetter - 1] + tmpValue;
		Cons[cons] = Letter[cLetter];
		ConsRange [cons] = ConsRange [cons - 1] + tmpValue;
		cons++;
		cLetter++;

		//ñ letter
		Letter[cLetter]='ñ';
        // ñ is appended after z, so it takes index 26 and joins the consonants with value 3; its
        // weight continues both ProbRange and ConsRange from z.
        LetterVal[cLetter] = 3;

        tmpValue =.31f;
		ProbRange[cLetter]=ProbRange[cLetter-1]+tmpValue;
		Cons[cons] = Letter[cLetter];
		ConsRange [cons] = ConsRange [cons - 1] + tmpValue;
		cons++;
		cLetter++;

        // The weights here add up to about 100.45 rather than 100. That does not affect draws,
        // which scale to the stored total, but it does shift the thresholds in VowelOverride and
        // ConsonantOverride slightly.
        totalPercentageNumber = ProbRange [cLetter-1];
		TotalVowNum = VowRange [vow - 1];
		TotalConsNum = ConsRange [cons - 1];
		TotalLetters = cLetter;
		TotalVows = vow;
		TotalCons = cons;
        

    }

	/// <summary>
	/// Builds the Cyrillic table of 33 letters, which fills Letter and LetterVal to capacity. The
	/// 10 vowels а е ё и о у ы э ю я fill Vow exactly, and the other 23, including й, ъ and ь, go
	/// to the consonant arrays.
	/// </summary>
	private void RuValues()
	{
        float tmpValue;

        int cLetter = 0;
        int vow = 0;
        int cons = 0;


        Letter[cLetter] = 'а';
        LetterVal[cLetter] = 1;
        tmpValue = 8.040f;
        ProbRange[cLetter] = tmpValue;
        Vow[vow] = Letter[cLetter];
        VowRange[vow] = tmpValue;
        vow++;
        cLetter++;

        Letter[cLetter] = 'б';
        LetterVal[cLetter] = 2;
        tmpValue = 1.550f;
        ProbRange[cLetter] = ProbRange[cLetter - 1] + tmpValue;
        Cons[cons] = Letter[cLetter];
        // б is the first consonant, so it seeds ConsRange with its bare weight 1.550.
        ConsRange[cons] = tmpValue;
        cons++;
        cLetter++;

        Letter[cLetter] = 'в';
        LetterVal[cLetter] = 1;
        tmpValue = 4.750f;
        ProbRange[cLetter] = ProbRange[cLetter - 1] + tmpValue;
        Cons[cons] = Letter[cLetter];
        ConsRange[cons] = ConsRange[cons - 1] + tmpValue;
        cons++;
        cLetter++;

        Letter[cLetter] = 'г';
        LetterVal[cLetter] = 2;
        tmpValue = 1.880f;
        ProbRange[cLetter] = ProbRange[cLetter - 1] + tmpValue;
        Cons[cons] = Letter[cLetter];
        ConsRange[cons] = ConsRange[cons - 1] + tmpValue;
        cons++;
        cLetter++;

        Letter[cLetter] = 'д';
        LetterVal[cLetter] = 1;
        tmpValue = 2.950f;
        ProbRange[cLetter] = ProbRange[cLetter - 1] + tmpValue;
        Cons[cons] = Letter[cLetter];
        ConsRange[cons] = ConsRange[cons - 1] + tmpValue;
        cons++;
        cLetter++;


        Letter[cLetter] = 'е';
        LetterVal[cLetter] = 1;
        tmpValue = 8.210f;
        ProbRange[cLetter] = ProbRange[cLetter - 1] + tmpValue;
        Vow[vow] = Letter[cLetter];
        VowRange[vow] = VowRange[vow - 1] + tmpValue;
        vow++;
        cLetter++;

        // ё is a vowel with value 3. The hard-letter limit in BuildBalancedBoard applies only to
        // consonants, so vowels of value 3 such as this one are never capped there.
        Letter[cLetter] = 'ё';
        LetterVal[cLetter] = 3;
        tmpValue = .220f;
        ProbRange[cLetter] = ProbRange[cLetter - 1] + tmpValue;
        Vow[vow] = Letter[cLetter];
        VowRange[vow] = VowRange[vow - 1] + tmpValue;
        vow++;
        cLetter++;

        Letter[cLetter] = 'ж';
        LetterVal[cLetter] = 2;
        tmpValue = .800f;
        ProbRange[cLetter] = ProbRange[cLetter - 1] + tmpValue;
        Cons[cons] = Letter[cLetter];
        ConsRange[cons] = ConsRange[cons - 1] + tmpValue;
        cons++;
        cLetter++;

        Letter[cLetter] = 'з';
        LetterVal[cLetter] = 2;
        tmpValue = 1.610f;
        ProbRange[cLetter] = ProbRange[cLetter - 1] + tmpValue;
        Cons[cons] = Letter[cLetter];
        ConsRange[cons] = ConsRange[cons - 1] + tmpValue;
        cons++;
        cLetter++;

        Letter[cLetter] = 'и';
        LetterVal[cLetter] = 1;
        tmpValue = 7.980f;
        ProbRange[cLetter] = ProbRange[cLetter - 1] + tmpValue;
        Vow[vow] = Letter[cLetter];
        VowRange[vow] = VowRange[vow - 1] + tmpValue;
        vow++;
        cLetter++;

        Letter[cLetter] = 'й';
        LetterVal[cLetter] = 2;
        tmpValue = 1.360f;
        ProbRange[cLetter] = ProbRange[cLetter - 1] + tmpValue;
        Cons[cons] = Letter[cLetter];
        ConsRange[cons] = ConsRange[cons - 1] + tmpValue;
        cons++;
        cLetter++;

        Letter[cLetter] = 'к';
        LetterVal[cLetter] = 1;
        tmpValue = 3.490f;
        ProbRange[cLetter] = ProbRange[cLetter - 1] + tmpValue;
        Cons[cons] = Letter[cLetter];
        ConsRange[cons] = ConsRange[cons - 1] + tmpValue;
        cons++;
        cLetter++;

        Letter[cLetter] = 'л';
        LetterVal[cLetter] = 1;
        tmpValue = 4.320f;
        ProbRange[cLetter] = ProbRange[cLetter - 1] + tmpValue;
        Cons[cons] = Letter[cLetter];
        ConsRange[cons] = ConsRange[cons - 1] + tmpValue;
        cons++;
        cLetter++;

        Letter[cLetter] = 'м';
        LetterVal[cLetter] = 1;
        tmpValue = 3.110f;
        ProbRange[cLetter] = ProbRange[cLetter - 1] + tmpValue;
        Cons[cons] = Letter[cLetter];
        ConsRange[cons] = ConsRange[cons - 1] + tmpValue;
        cons++;
        cLetter++;

        Letter[cLetter] = 'н';
        LetterVal[cLetter] = 1;
        tmpValue = 6.720f;
        ProbRange[cLetter] = ProbRange[cLetter - 1] + tmpValue;
        Cons[cons] = Letter[cLetter];
        ConsRange[cons] = ConsRange[cons - 1] + tmpValue;
        cons++;
        cLetter++;

        Letter[cLetter] = 'о';
        LetterVal[cLetter] = 1;
        tmpValue = 10.610f;
        ProbRange[cLetter] = ProbRange[cLetter - 1] + tmpValue;
        Vow[vow] = Letter[cLetter];
        VowRange[vow] = VowRange[vow - 1] + tmpValue;
        vow++;
        cLetter++;

        Letter[cLetter] = 'п';
        LetterVal[cLetter] = 1;
        tmpValue = 2.820f;
        ProbRange[cLetter] = ProbRange[cLetter - 1] + tmpValue;
        Cons[cons] = Letter[cLetter];
        ConsRange[cons] = ConsRange[cons - 1] + tmpValue;
        cons++;
        cLetter++;

        Letter[cLetter] = 'р';
        LetterVal[cLetter] = 1;
        tmpValue = 5.380f;
        ProbRange[cLetter] = ProbRange[cLetter - 1] + tmpValue;
        Cons[cons] = Letter[cLetter];
        ConsRange[cons] = ConsRange[cons - 1] + tmpValue;
        cons++;
        cLetter++;

        Letter[cLetter] = 'с';
        LetterVal[cLetter] = 1;
        tmpValue = 5.710f;
        ProbRange[cLetter] = ProbRange[cLetter - 1] + tmpValue;
        Cons[cons] = Letter[cLetter];
        ConsRange[cons] = ConsRange[cons - 1] + tmpValue;
        cons++;
        cLetter++;

        Letter[cLetter] = 'т';
        LetterVal[cLetter] = 1;
        tmpValue = 5.830f;
        ProbRange[cLetter] = ProbRange[cLetter - 1] + tmpValue;
        Cons[cons] = Letter[cLetter];
        ConsRange[cons] = ConsRange[cons - 1] + tmpValue;
        cons++;
        cLetter++;

        Letter[cLetter] = 'у';
        LetterVal[cLetter] = 2;
        tmpValue = 2.280f;
        ProbRange[cLetter] = ProbRange[cLetter - 1] + tmpValue;
        Vow[vow] = Letter[cLetter];
        VowRange[vow] = VowRange[vow - 1] + tmpValue;
        vow++;
        cLetter++;

        Letter[cLetter] = 'ф';
        LetterVal[cLetter] = 3;
        tmpValue = .410f;
        ProbRange[cLetter] = ProbRange[cLetter - 1] + tmpValue;
        Cons[cons] = Letter[cLetter];
        ConsRange[cons] = ConsRange[cons - 1] + tmpValue;
        cons++;
        cLetter++;

        Letter[cLetter] = 'х';
        LetterVal[cLetter] = 2;
        tmpValue = 1.020f;
        ProbRange[cLetter] = ProbRange[cLetter - 1] + tmpValue;
        Cons[cons] = Letter[cLetter];
        ConsRange[cons] = ConsRange[cons - 1] + tmpValue;
        cons++;
        cLetter++;

        Letter[cLetter] = 'ц';
        LetterVal[cLetter] = 2;
        tmpValue = .580f;
        ProbRange[cLetter] = ProbRange[cLetter - 1] + tmpValue;
        Cons[cons] = Letter[cLetter];
        ConsRange[cons] = ConsRange[cons - 1] + tmpValue;
        cons++;
        cLetter++;

        Letter[cLetter] = 'ч';
        LetterVal[cLetter] = 2;
        tmpValue = 1.230f;
        ProbRange[cLetter] = ProbRange[cLetter - 1] + tmpValue;
        Cons[cons] = Letter[cLetter];
        ConsRange[cons] = ConsRange[cons - 1] + tmpValue;
        cons++;
        cLetter++;

        Letter[cLetter] = 'ш';
        LetterVal[cLetter] = 2;
        tmpValue = .550f;
        ProbRange[cLetter] = ProbRange[cLetter - 1] + tmpValue;
        Cons[cons] = Letter[cLetter];
        ConsRange[cons] = ConsRange[cons - 1] + tmpValue;
        cons++;
        cLetter++;

        Letter[cLetter] = 'щ';
        LetterVal[cLetter] = 3;
        tmpValue = .340f;
        ProbRange[cLetter] = ProbRange[cLetter - 1] + tmpValue;
        Cons[cons] = Letter[cLetter];
        ConsRange[cons] = ConsRange[cons - 1] + tmpValue;
        cons++;
        cLetter++;

        Letter[cLetter] = 'ъ';
        LetterVal[cLetter] = 3;
        tmpValue = .030f;
        ProbRange[cLetter] = ProbRange[cLetter - 1] + tmpValue;
        Cons[cons] = Letter[cLetter];
        ConsRange[cons] = ConsRange[cons - 1] + tmpValue;
        cons++;
        cLetter++;

        Letter[cLetter] = 'ы';
        LetterVal[cLetter] = 2;
        tmpValue = 1.910f;
        ProbRange[cLetter] = ProbRange[cLetter - 1] + tmpValue;
        Vow[vow] = Letter[cLetter];
        VowRange[vow] = VowRange[vow - 1] + tmpValue;
        vow++;
        cLetter++;

        Letter[cLetter] = 'ь';
        LetterVal[cLetter] = 1;
        tmpValue = 4.390f;
        ProbRange[cLetter] = ProbRange[cLetter - 1] + tmpValue;
        // ь is filed with the consonants, so SelectConsonant and the consonant-balancing code in
        // BuildBalancedBoard can draw it.
        Cons[cons] = Letter[cLetter];
        ConsRange[cons] = ConsRange[cons - 1] + tmpValue;
        cons++;
        cLetter++;

        Letter[cLetter] = 'э';
        LetterVal[cLetter] = 3;
        tmpValue = .310f;
        ProbRange[cLetter] = ProbRange[cLetter - 1] + tmpValue;
        Vow[vow] = Letter[cLetter];
        VowRange[vow] = VowRange[vow - 1] + tmpValue;
        vow++;
        cLetter++;

        Letter[cLetter] = 'ю';
        LetterVal[cLetter] = 2;
        tmpValue = .630f;
        ProbRange[cLetter] = ProbRange[cLetter - 1] + tmpValue;
        Vow[vow] = Letter[cLetter];
        VowRange[vow] = VowRange[vow - 1] + tmpValue;
        vow++;
        cLetter++;

        Letter[cLetter] = 'я';
        LetterVal[cLetter] = 2;
        tmpValue = 2.000f;
        ProbRange[cLetter] = ProbRange[cLetter - 1] + tmpValue;
        Vow[vow] = Letter[cLetter];
        VowRange[vow] = VowRange[vow - 1] + tmpValue;
        vow++;
        cLetter++;

        // With 33 letters and 10 vowels this table uses every slot sized in Initialize; a 34th
        // letter or an 11th vowel would overflow those arrays.
        totalPercentageNumber = ProbRange [cLetter-1];
        TotalVowNum = VowRange [vow - 1];
        TotalConsNum = ConsRange [cons - 1];
        TotalLetters = cLetter;
        TotalVows = vow;
        TotalCons = cons;

    }

    /// <summary>
    /// Builds 27 letters, a to z followed by ç, with vowels a, e, i, o, u and 22 consonants. w and
    /// y sit among the consonants, both with value 3 here.
    /// </summary>
    private void BrValues()
    {

        float tmpValue;

        int cLetter = 0;
        int vow = 0;
        int cons = 0;

        
		Letter[cLetter] = 'a';
        LetterVal[cLetter] = 1;
        tmpValue = 14.81f;
        ProbRange[cLetter] = tmpValue;
        Vow[vow] = Letter[cLetter];
        VowRange[vow] = tmpValue;
        vow++;
        cLetter++;

        Letter[cLetter] = 'b';
        LetterVal[cLetter] = 2;
        tmpValue = 1.05f;
        ProbRange[cLetter] = ProbRange[cLetter - 1] + tmpValue;
        Cons[cons] = Letter[cLetter];
        // First consonant: b seeds ConsRange with its bare weight 1.05.
        ConsRange[cons] = tmpValue;
        cons++;
        cLetter++;

        Letter[cLetter] = 'c';
        LetterVal[cLetter] = 2;
        tmpValue = 3.24f;
		ProbRange [cLetter] = ProbRange [cLetter - 1] + tmpValue;
		Cons[cons] = Letter[cLetter];
		ConsRange [cons] = ConsRange [cons - 1] + tmpValue;
		cons++;
		cLetter++;

		Letter[cLetter] = 'd';
        LetterVal[cLetter] = 1;
        tmpValue = 5.09f;
		ProbRange [cLetter] = ProbRange [cLetter - 1] + tmpValue;
		Cons[cons] = Letter[cLetter];
		ConsRange [cons] = ConsRange [cons - 1] + tmpValue;
		cons++;
		cLetter++;

		Letter[cLetter] = 'e';
        LetterVal[cLetter] = 1;
        tmpValue = 12.88f;
		ProbRange [cLetter] = ProbRange [cLetter - 1] + tmpValue;
		Vow[vow] = Letter[cLetter];
		VowRange [vow] = VowRange [vow - 1] + tmpValue;
		vow++;
		cLetter++;

        Letter[cLetter] = 'f';
        LetterVal[cLetter] = 2;
        tmpValue = .98f;
		ProbRange [cLetter] = ProbRange [cLetter - 1] + tmpValue;
		Cons[cons] = Letter[cLetter];
		ConsRange [cons] = ConsRange [cons - 1] + tmpValue;
		cons++;
		cLetter++;

        Letter[cLetter] = 'g';
        LetterVal[cLetter] = 2;
        tmpValue = 1.21f;
		ProbRange [cLetter] = ProbRange [cLetter - 1] + tmpValue;
		Cons[cons] = Letter[cLetter];
		ConsRange [cons] = ConsRange [cons - 1] + tmpValue;
		cons++;
		cLetter++;
		
		Letter[cLetter] = 'h';
        LetterVal[cLetter] = 2;
        tmpValue = 1.46f;
		ProbRange [cLetter] = ProbRange [cLetter - 1] + tmpValue;
		Cons[cons] = Letter[cLetter];
		ConsRange [cons] = ConsRange [cons - 1] + tmpValue;
		cons++;
		cLetter++;

		Letter[cLetter] = 'i';
        LetterVal[cLetter] = 1;
        tmpValue = 5.90f;
		ProbRange [cLetter] = ProbRange [cLetter - 1] + tmpValue;
		Vow[vow] = Letter[cLetter];
		VowRange [vow] = VowRange [vow - 1] + tmpValue;
		vow++;
		cLetter++;

		Letter[cLetter] = 'j';
        LetterVal[cLetter] = 3;
        tmpValue = 0.37f;
		ProbRange [cLetter] = ProbRange [cLetter - 1] + tmpValue;
		Cons[cons] = Letter[cLetter];
		ConsRange [cons] = ConsRange [cons - 1] + tmpValue;
		cons++;
		cLetter++;

		Letter[cLetter] = 'k';
        LetterVal[cLetter] = 3;
        tmpValue = 0.005f;
		ProbRange [cLetter] = ProbRange [cLetter - 1] + tmpValue;
		Cons[cons] = Letter[cLetter];
		ConsRange [cons] = ConsRange [cons - 1] + tmpValue;
		cons++;
		cLetter++;

		Letter[cLetter] = 'l';
        LetterVal[cLetter] = 2;
        tmpValue = 3.06f;
		ProbRange [cLetter] = ProbRange [cLetter - 1] + tmpValue;
		Cons[cons] = Letter[cLetter];
		ConsRange [cons] = ConsRange [cons - 1] + tmpValue;
		cons++;
		cLetter++;

		Letter[cLetter] = 'm';
        LetterVal[cLetter] = 1;
        tmpValue = 4.66f;
		ProbRange [cLetter] = ProbRange [cLetter - 1] + tmpValue;
		Cons[cons] = Letter[cLetter];
		ConsRange [cons] = ConsRange [cons - 1] + tmpValue;
		cons++;
		cLetter++;

		Letter[cLetter] = 'n';
        LetterVal[cLetter] = 1;
        tmpValue = 4.90f;
		ProbRange [cLetter] = ProbRange [cLetter - 1] + tmpValue;
		Cons[cons] = Letter[cLetter];
		ConsRange [cons] = ConsRange [cons - 1] + tmpValue;
		cons++;
		cLetter++;

		Letter[cLetter] = 'o';
        LetterVal[cLetter] = 1;
        tmpValue = 10.6f;
		ProbRange [cLetter] = ProbRange [cLetter - 1] + tmpValue;
		Vow[vow] = Letter[cLetter];
		VowRange [vow] = VowRange [vow - 1] + tmpValue;
		vow++;
		cLetter++;

        Letter[cLetter] = 'p';
        LetterVal[cLetter] = 2;
        tmpValue = 2.43f;
		ProbRange [cLetter] = ProbRange [cLetter - 1] + tmpValue;
		Cons[cons] = Letter[cLetter];
		ConsRange [cons] = ConsRange [cons - 1] + tmpValue;
		cons++;
		cLetter++;

        Letter[cLetter] = 'q';
        LetterVal[cLetter] = 2;
        tmpValue = 1.22f;
		ProbRange [cLetter] = ProbRange [cLetter - 1] + tmpValue;
		Cons[cons] = Letter[cLetter];
		ConsRange [cons] = ConsRange [cons - 1] + tmpValue;
		cons++;
		cLetter++;

		Letter[cLetter] = 'r';
        LetterVal[cLetter] = 1;
        tmpValue = 6.73f;
		ProbRange [cLetter] = ProbRange [cLetter - 1] + tmpValue;
		Cons[cons] = Letter[cLetter];
		ConsRange [cons] = ConsRange [cons - 1] + tmpValue;
		cons++;
		cLetter++;

		Letter[cLetter] = 's';
        LetterVal[cLetter] = 1;
        tmpValue = 7.91f;
		ProbRange [cLetter] = ProbRange [cLetter - 1] + tmpValue;
		Cons[cons] = Letter[cLetter];
		ConsRange [cons] = ConsRange [cons - 1] + tmpValue;
		cons++;
		cLetter++;

		Letter[cLetter] = 't';
        LetterVal[cLetter] = 1;
        tmpValue = 4.17f;
		ProbRange [cLetter] = ProbRange [cLetter - 1] + tmpValue;
		Cons[cons] = Letter[cLetter];
		ConsRange [cons] = ConsRange [cons - 1] + tmpValue;
		cons++;
		cLetter++;

		Letter[cLetter] = 'u';
        LetterVal[cLetter] = 1;
        tmpValue = 4.47f;
		ProbRange [cLetter] = ProbRange [cLetter - 1] + tmpValue;
		Vow[vow] = Letter[cLetter];
		VowRange [vow] = VowRange [vow - 1] + tmpValue;
		vow++;
		cLetter++;

        Letter[cLetter] = 'v';
        LetterVal[cLetter] = 2;
        tmpValue = 1.70f;
		ProbRange [cLetter] = ProbRange [cLetter - 1] + tmpValue;
		Cons[cons] = Letter[cLetter];
		ConsRange [cons] = ConsRange [cons - 1] + tmpValue;
		cons++;
		cLetter++;

        Letter[cLetter] = 'w';
        LetterVal[cLetter] = 3;
        tmpValue = .005f;
		ProbRange [cLetter] = ProbRange [cLetter - 1] + tmpValue;
		Cons[cons] = Letter[cLetter];
		ConsRange [cons] = ConsRange [cons - 1] + tmpValue;
		cons++;
		cLetter++;

        Letter[cLetter] = 'x';
        LetterVal[cLetter] = 3;
        tmpValue = .21f;
		ProbRange [cLetter] = ProbRange [cLetter - 1] + tmpValue;
		Cons[cons] = Letter[cLetter];
		ConsRange [cons] = ConsRange [cons - 1] + tmpValue;
		cons++;
		cLetter++;

        Letter[cLetter] = 'y';
        LetterVal[cLetter] = 3;
        tmpValue = .020f;
		ProbRange [cLetter] = ProbRange [cLetter - 1] + tmpValue;
		Cons[cons] = Letter[cLetter];
		ConsRange [cons] = ConsRange [cons - 1] + tmpValue;
		cons++;
		cLetter++;

        Letter[cLetter] = 'z';
        LetterVal[cLetter] = 3;
        tmpValue = .47f;
		ProbRange [cLetter] = ProbRange [cLetter - 1] + tmpValue;
		Cons[cons] = Letter[cLetter];
		ConsRange [cons] = ConsRange [cons - 1] + tmpValue;
		cons++;
		cLetter++;

		//ç letter
		Letter[cLetter]='ç';
        // ç is appended last as a consonant with value 3, continuing the running sums from z.
        LetterVal[cLetter] = 3;
        tmpValue = .45f;
		ProbRange[cLetter]=ProbRange[cLetter-1]+tmpValue;
		Cons[cons] = Letter[cLetter];
		ConsRange [cons] = ConsRange [cons - 1] + tmpValue;
		cons++;
		cLetter++;

        // Totals are taken from the final entries, so ç's weight is included in both
        // totalPercentageNumber and TotalConsNum.
        totalPercentageNumber = ProbRange[cLetter - 1];
        TotalVowNum = VowRange[vow - 1];
        TotalConsNum = ConsRange[cons - 1];
        TotalLetters = cLetter;
        TotalVows = vow;
        TotalCons = cons;

    }

    /// <summary>
    /// Same shape as BrValues, a to z then ç, giving 27 letters, 5 vowels and 22 consonants, but
    /// with its own weights and values.
    /// </summary>
    private void FrValues()
    {

        float tmpValue;

        int cLetter = 0;
        int vow = 0;
        int cons = 0;

        
		Letter[cLetter] = 'a';
        LetterVal[cLetter] = 1;
        tmpValue = 8.17f;
        ProbRange[cLetter] = tmpValue;
        Vow[vow] = Letter[cLetter];
        VowRange[vow] = tmpValue;
        vow++;
        cLetter++;

        Letter[cLetter] = 'b';
        LetterVal[cLetter] = 2;
        tmpValue = .91f;
        ProbRange[cLetter] = ProbRange[cLetter-1] + tmpValue;
        Cons[cons] = Letter[cLetter];
        // First consonant: b seeds ConsRange with 0.91.
        ConsRange[cons] = tmpValue;
        cons++;
        cLetter++;

        Letter[cLetter] = 'c';
        LetterVal[cLetter] = 2;
        tmpValue = 3.28f;
		ProbRange [cLetter] = ProbRange [cLetter - 1] + tmpValue;
		Cons[cons] = Letter[cLetter];
		ConsRange [cons] = ConsRange [cons - 1] + tmpValue;
		cons++;
		cLetter++;

		Letter[cLetter] = 'd';
        LetterVal[cLetter] = 1;
        tmpValue = 3.67f;
		ProbRange [cLetter] = ProbRange [cLetter - 1] + tmpValue;
		Cons[cons] = Letter[cLetter];
		ConsRange [cons] = ConsRange [cons - 1] + tmpValue;
		cons++;
		cLetter++;

		Letter[cLetter] = 'e';
        LetterVal[cLetter] = 1;
        tmpValue = 16.66f;
		ProbRange [cLetter] = ProbRange [cLetter - 1] + tmpValue;
		Vow[vow] = Letter[cLetter];
		VowRange [vow] = VowRange [vow - 1] + tmpValue;
		vow++;
		cLetter++;

        Letter[cLetter] = 'f';
        LetterVal[cLetter] = 2;
        tmpValue = 1.07f;
		ProbRange [cLetter] = ProbRange [cLetter - 1] + tmpValue;
		Cons[cons] = Letter[cLetter];
		ConsRange [cons] = ConsRange [cons - 1] + tmpValue;
		cons++;
		cLetter++;

        Letter[cLetter] = 'g';
        LetterVal[cLetter] = 2;
        tmpValue = .87f;
		ProbRange [cLetter] = ProbRange [cLetter - 1] + tmpValue;
		Cons[cons] = Letter[cLetter];
		ConsRange [cons] = ConsRange [cons - 1] + tmpValue;
		cons++;
		cLetter++;
		
		Letter[cLetter] = 'h';
        LetterVal[cLetter] = 2;
        tmpValue = .74f;
		ProbRange [cLetter] = ProbRange [cLetter - 1] + tmpValue;
		Cons[cons] = Letter[cLetter];
		ConsRange [cons] = ConsRange [cons - 1] + tmpValue;
		cons++;
		cLetter++;

		Letter[cLetter] = 'i';
        LetterVal[cLetter] = 1;
        tmpValue = 7.57f;
		ProbRange [cLetter] = ProbRange [cLetter - 1] + tmpValue;
		Vow[vow] = Letter[cLetter];
		VowRange [vow] = VowRange [vow - 1] + tmpValue;
		vow++;
		cLetter++;

		Letter[cLetter] = 'j';
        LetterVal[cLetter] = 2;
        tmpValue = .61f;
		ProbRange [cLetter] = ProbRange [cLetter - 1] + tmpValue;
		Cons[cons] = Letter[cLetter];
		ConsRange [cons] = ConsRange [cons - 1] + tmpValue;
		cons++;
		cLetter++;

		Letter[cLetter] = 'k';
        LetterVal[cLetter] = 3;
        tmpValue = .05f;
		ProbRange [cLetter] = ProbRange [cLetter - 1] + tmpValue;
		Cons[cons] = Letter[cLetter];
		ConsRange [cons] = ConsRange [cons - 1] + tmpValue;
		cons++;
		cLetter++;

		Letter[cLetter] = 'l';
        LetterVal[cLetter] = 1;
        tmpValue = 5.45f;
		ProbRange [cLetter] = ProbRange [cLetter - 1] + tmpValue;
		Cons[cons] = Letter[cLetter];
		ConsRange [cons] = ConsRange [cons - 1] + tmpValue;
		cons++;
		cLetter++;

		Letter[cLetter] = 'm';
        LetterVal[cLetter] = 2;
        tmpValue = 2.97f;
		ProbRange [cLetter] = ProbRange [cLetter - 1] + tmpValue;
		Cons[cons] = Letter[cLetter];
		ConsRange [cons] = ConsRange [cons - 1] + tmpValue;
		cons++;
		cLetter++;

		Letter[cLetter] = 'n';
        LetterVal[cLetter] = 1;
        tmpValue = 7.06f;
		ProbRange [cLetter] = ProbRange [cLetter - 1] + tmpValue;
		Cons[cons] = Letter[cLetter];
		ConsRange [cons] = ConsRange [cons - 1] + tmpValue;
		cons++;
		cLetter++;

		Letter[cLetter] = 'o';
        LetterVal[cLetter] = 1;
        tmpValue = 5.83f;
		ProbRange [cLetter] = ProbRange [cLetter - 1] + tmpValue;
		Vow[vow] = Letter[cLetter];
		VowRange [vow] = VowRange [vow - 1] + tmpValue;
		vow++;
		cLetter++;

        Letter[cLetter] = 'p';
        LetterVal[cLetter] = 2;
        tmpValue = 2.52f;
		ProbRange [cLetter] = ProbRange [cLetter - 1] + tmpValue;
		Cons[cons] = Letter[cLetter];
		ConsRange [cons] = ConsRange [cons - 1] + tmpValue;
		cons++;
		cLetter++;

        Letter[cLetter] = 'q';
        LetterVal[cLetter] = 2;
        tmpValue = 1.36f;
		ProbRange [cLetter] = ProbRange [cLetter - 1] + tmpValue;
		Cons[cons] = Letter[cLetter];
		ConsRange [cons] = ConsRange [cons - 1] + tmpValue;
		cons++;
		cLetter++;

		Letter[cLetter] = 'r';
        LetterVal[cLetter] = 1;
        tmpValue = 6.69f;
		ProbRange [cLetter] = ProbRange [cLetter - 1] + tmpValue;
		Cons[cons] = Letter[cLetter];
		ConsRange [cons] = ConsRange [cons - 1] + tmpValue;
		cons++;
		cLetter++;

		Letter[cLetter] = 's';
        LetterVal[cLetter] = 1;
        tmpValue = 7.95f;
		ProbRange [cLetter] = ProbRange [cLetter - 1] + tmpValue;
		Cons[cons] = Letter[cLetter];
		ConsRange [cons] = ConsRange [cons - 1] + tmpValue;
		cons++;
		cLetter++;

		Letter[cLetter] = 't';
        LetterVal[cLetter] = 1;
        tmpValue = 7.25f;
		ProbRange [cLetter] = ProbRange [cLetter - 1] + tmpValue;
		Cons[cons] = Letter[cLetter];
		ConsRange [cons] = ConsRange [cons - 1] + tmpValue;
		cons++;
		cLetter++;

		Letter[cLetter] = 'u';
        LetterVal[cLetter] = 1;
        tmpValue = 6.43f;
		ProbRange [cLetter] = ProbRange [cLetter - 1] + tmpValue;
		Vow[vow] = Letter[cLetter];
		VowRange [vow] = VowRange [vow - 1] + tmpValue;
		vow++;
		cLetter++;

        Letter[cLetter] = 'v';
        LetterVal[cLetter] = 2;
        tmpValue = 1.84f;
		ProbRange [cLetter] = ProbRange [cLetter - 1] + tmpValue;
		Cons[cons] = Letter[cLetter];
		ConsRange [cons] = ConsRange [cons - 1] + tmpValue;
		cons++;
		cLetter++;

        Letter[cLetter] = 'w';
        LetterVal[cLetter] = 3;
        tmpValue = .07f;
		ProbRange [cLetter] = ProbRange [cLetter - 1] + tmpValue;
		Cons[cons] = Letter[cLetter];
		ConsRange [cons] = ConsRange [cons - 1] + tmpValue;
		cons++;
		cLetter++;

        Letter[cLetter] = 'x';
        LetterVal[cLetter] = 3;
        tmpValue = .43f;
		ProbRange [cLetter] = ProbRange [cLetter - 1] + tmpValue;
		Cons[cons] = Letter[cLetter];
		ConsRange [cons] = ConsRange [cons - 1] + tmpValue;
		cons++;
		cLetter++;

        Letter[cLetter] = 'y';
        LetterVal[cLetter] = 3;
        tmpValue = .13f;
		ProbRange [cLetter] = ProbRange [cLetter - 1] + tmpValue;
		Cons[cons] = Letter[cLetter];
		ConsRange [cons] = ConsRange [cons - 1] + tmpValue;
		cons++;
		cLetter++;

        Letter[cLetter] = 'z';
        LetterVal[cLetter] = 3;
        tmpValue = .33f;
		ProbRange [cLetter] = ProbRange [cLetter - 1] + tmpValue;
		Cons[cons] = Letter[cLetter];
		ConsRange [cons] = ConsRange [cons - 1] + tmpValue;
		cons++;
		cLetter++;

		//ç letter
		Letter[cLetter]='ç';
        // ç comes last with value 3 and the smallest weight in this table, 0.09.
        LetterVal[cLetter] = 3;
        tmpValue = .09f;
		ProbRange[cLetter]=ProbRange[cLetter-1]+tmpValue;
		Cons[cons] = Letter[cLetter];
		ConsRange [cons] = ConsRange [cons - 1] + tmpValue;
		cons++;
		cLetter++;

        // Records 27 letters, 5 vowels and 22 consonants, with totals read from the last filled
        // entries.
        totalPercentageNumber = ProbRange[cLetter - 1];
        TotalVowNum = VowRange[vow - 1];
        TotalConsNum = ConsRange[cons - 1];
        TotalLetters = cLetter;
        TotalVows = vow;
        TotalCons = cons;

    }

    /// <summary>
    /// Builds 30 letters: a to z, then ä, ö, ü and ß. Eight vowels (a e i o u ä ö ü) and 22
    /// consonants; ß is the only added consonant.
    /// </summary>
    private void DeValues()
    {

        float tmpValue;

        int cLetter = 0;
        int vow = 0;
        int cons = 0;

        
		Letter[cLetter] = 'a';
        LetterVal[cLetter] = 1;
        tmpValue = 6.34f;
        ProbRange[cLetter] = tmpValue;
        Vow[vow] = Letter[cLetter];
        VowRange[vow] = tmpValue;
        vow++;
        cLetter++;

        Letter[cLetter] = 'b';
        LetterVal[cLetter] = 2;
        tmpValue = 2.21f;
        ProbRange[cLetter] = ProbRange[cLetter-1] + tmpValue;
        Cons[cons] = Letter[cLetter];
        // First consonant: b seeds ConsRange with 2.21.
        ConsRange[cons] = tmpValue;
        cons++;
        cLetter++;

        Letter[cLetter] = 'c';
        LetterVal[cLetter] = 2;
        tmpValue = 2.71f;
		ProbRange [cLetter] = ProbRange [cLetter - 1] + tmpValue;
		Cons[cons] = Letter[cLetter];
		ConsRange [cons] = ConsRange [cons - 1] + tmpValue;
		cons++;
		cLetter++;

		Letter[cLetter] = 'd';
        LetterVal[cLetter] = 1;
        tmpValue = 4.92f;
		ProbRange [cLetter] = ProbRange [cLetter - 1] + tmpValue;
		Cons[cons] = Letter[cLetter];
		ConsRange [cons] = ConsRange [cons - 1] + tmpValue;
		cons++;
		cLetter++;

		Letter[cLetter] = 'e';
        LetterVal[cLetter] = 1;
        tmpValue = 15.99f;
		ProbRange [cLetter] = ProbRange [cLetter - 1] + tmpValue;
		Vow[vow] = Letter[cLetter];
		VowRange [vow] = VowRange [vow - 1] + tmpValue;
		vow++;
		cLetter++;

        Letter[cLetter] = 'f';
        LetterVal[cLetter] = 2;
        tmpValue = 1.8f;
		ProbRange [cLetter] = ProbRange [cLetter - 1] + tmpValue;
		Cons[cons] = Letter[cLetter];
		ConsRange [cons] = ConsRange [cons - 1] + tmpValue;
		cons++;
		cLetter++;

        Letter[cLetter] = 'g';
        LetterVal[cLetter] = 1;
        tmpValue = 3.02f;
		ProbRange [cLetter] = ProbRange [cLetter - 1] + tmpValue;
		Cons[cons] = Letter[cLetter];
		ConsRange [cons] = ConsRange [cons - 1] + tmpValue;
		cons++;
		cLetter++;
		
		Letter[cLetter] = 'h';
        LetterVal[cLetter] = 1;
        tmpValue = 4.11f;
		ProbRange [cLetter] = ProbRange [cLetter - 1] + tmpValue;
		Cons[cons] = Letter[cLetter];
		ConsRange [cons] = ConsRange [cons - 1] + tmpValue;
		cons++;
		cLetter++;

		Letter[cLetter] = 'i';
        LetterVal[cLetter] = 1;
        tmpValue = 7.6f;
		ProbRange [cLetter] = ProbRange [cLetter - 1] + tmpValue;
		Vow[vow] = Letter[cLetter];
		VowRange [vow] = VowRange [vow - 1] + tmpValue;
		vow++;
		cLetter++;

		Letter[cLetter] = 'j';
        LetterVal[cLetter] = 3;
        tmpValue = .27f;
		ProbRange [cLetter] = ProbRange [cLetter - 1] + tmpValue;
		Cons[cons] = Letter[cLetter];
		ConsRange [cons] = ConsRange [cons - 1] + tmpValue;
		cons++;
		cLetter++;

		Letter[cLetter] = 'k';
        LetterVal[cLetter] = 2;
        tmpValue = 1.5f;
		ProbRange [cLetter] = ProbRange [cLetter - 1] + tmpValue;
		Cons[cons] = Letter[cLetter];
		ConsRange [cons] = ConsRange [cons - 1] + tmpValue;
		cons++;
		cLetter++;

		Letter[cLetter] = 'l';
        LetterVal[cLetter] = 1;
        tmpValue = 3.72f;
		ProbRange [cLetter] = ProbRange [cLetter - 1] + tmpValue;
		Cons[cons] = Letter[cLetter];
		ConsRange [cons] = ConsRange [cons - 1] + tmpValue;
		cons++;
		cLetter++;

		Letter[cLetter] = 'm';
        LetterVal[cLetter] = 2;
        tmpValue = 2.75f;
		ProbRange [cLetter] = ProbRange [cLetter - 1] + tmpValue;
		Cons[cons] = Letter[cLetter];
		ConsRange [cons] = ConsRange [cons - 1] + tmpValue;
		cons++;
		cLetter++;

		Letter[cLetter] = 'n';
        LetterVal[cLetter] = 1;
        tmpValue = 9.59f;
		ProbRange [cLetter] = ProbRange [cLetter - 1] + tmpValue;
		Cons[cons] = Letter[cLetter];
		ConsRange [cons] = ConsRange [cons - 1] + tmpValue;
		cons++;
		cLetter++;

		Letter[cLetter] = 'o';
        LetterVal[cLetter] = 1;
        tmpValue = 2.75f;
		ProbRange [cLetter] = ProbRange [cLetter - 1] + tmpValue;
		Vow[vow] = Letter[cLetter];
		VowRange [vow] = VowRange [vow - 1] + tmpValue;
		vow++;
		cLetter++;

        Letter[cLetter] = 'p';
        LetterVal[cLetter] = 2;
        tmpValue = 1.06f;
		ProbRange [cLetter] = ProbRange [cLetter - 1] + tmpValue;
		Cons[cons] = Letter[cLetter];
		ConsRange [cons] = ConsRange [cons - 1] + tmpValue;
		cons++;
		cLetter++;

        Letter[cLetter] = 'q';
        LetterVal[cLetter] = 3;
        tmpValue = .04f;
		ProbRange [cLetter] = ProbRange [cLetter - 1] + tmpValue;
		Cons[cons] = Letter[cLetter];
		ConsRange [cons] = ConsRange [cons - 1] + tmpValue;
		cons++;
		cLetter++;

		Letter[cLetter] = 'r';
        LetterVal[cLetter] = 1;
        tmpValue = 7.71f;
		ProbRange [cLetter] = ProbRange [cLetter - 1] + tmpValue;
		Cons[cons] = Letter[cLetter];
		ConsRange [cons] = ConsRange [cons - 1] + tmpValue;
		cons++;
		cLetter++;

		Letter[cLetter] = 's';
        LetterVal[cLetter] = 1;
        tmpValue = 6.41f;
		ProbRange [cLetter] = ProbRange [cLetter - 1] + tmpValue;
		Cons[cons] = Letter[cLetter];
		ConsRange [cons] = ConsRange [cons - 1] + tmpValue;
		cons++;
		cLetter++;

		Letter[cLetter] = 't';
        LetterVal[cLetter] = 1;
        tmpValue = 6.43f;
		ProbRange [cLetter] = ProbRange [cLetter - 1] + tmpValue;
		Cons[cons] = Letter[cLetter];
		ConsRange [cons] = ConsRange [cons - 1] + tmpValue;
		cons++;
		cLetter++;

		Letter[cLetter] = 'u';
        LetterVal[cLetter] = 1;
        tmpValue = 3.76f;
		ProbRange [cLetter] = ProbRange [cLetter - 1] + tmpValue;
		Vow[vow] = Letter[cLetter];
		VowRange [vow] = VowRange [vow - 1] + tmpValue;
		vow++;
		cLetter++;

        Letter[cLetter] = 'v';
        LetterVal[cLetter] = 2;
        tmpValue = .94f;
		ProbRange [cLetter] = ProbRange [cLetter - 1] + tmpValue;
		Cons[cons] = Letter[cLetter];
		ConsRange [cons] = ConsRange [cons - 1] + tmpValue;
		cons++;
		cLetter++;

        Letter[cLetter] = 'w';
        LetterVal[cLetter] = 2;
        tmpValue = 1.40f;
		ProbRange [cLetter] = ProbRange [cLetter - 1] + tmpValue;
		Cons[cons] = Letter[cLetter];
		ConsRange [cons] = ConsRange [cons - 1] + tmpValue;
		cons++;
		cLetter++;

        Letter[cLetter] = 'x';
        LetterVal[cLetter] = 3;
        tmpValue = .07f;
		ProbRange [cLetter] = ProbRange [cLetter - 1] + tmpValue;
		Cons[cons] = Letter[cLetter];
		ConsRange [cons] = ConsRange [cons - 1] + tmpValue;
		cons++;
		cLetter++;

        Letter[cLetter] = 'y';
        LetterVal[cLetter] = 3;
        tmpValue = .13f;
		ProbRange [cLetter] = ProbRange [cLetter - 1] + tmpValue;
		Cons[cons] = Letter[cLetter];
		ConsRange [cons] = ConsRange [cons - 1] + tmpValue;
		cons++;
		cLetter++;

        Letter[cLetter] = 'z';
        LetterVal[cLetter] = 2;
        tmpValue = 1.22f;
		ProbRange [cLetter] = ProbRange [cLetter - 1] + tmpValue;
		Cons[cons] = Letter[cLetter];
		ConsRange [cons] = ConsRange [cons - 1] + tmpValue;
		cons++;
		cLetter++;

		//ä letter
		Letter[cLetter]='ä';
        // ä comes after z in Letter but goes to the vowel arrays, so VowRange continues from u's
        // entry. The vowel and consonant sums follow their own order, not Letter's.
        LetterVal[cLetter] = 3;
        tmpValue=.54f;
		ProbRange[cLetter]=ProbRange[cLetter-1]+tmpValue;
		Vow[vow] = Letter[cLetter];
		VowRange [vow] = VowRange [vow - 1] + tmpValue;
		vow++;
		cLetter++;

		//ö letter
		Letter[cLetter]='ö';
        LetterVal[cLetter] = 3;
        tmpValue=.24f;
		ProbRange[cLetter]=ProbRange[cLetter-1]+tmpValue;
		Vow[vow] = Letter[cLetter];
		VowRange [vow] = VowRange [vow - 1] + tmpValue;
		vow++;
		cLetter++;

		//ü letter
		Letter[cLetter]='ü';
        LetterVal[cLetter] = 2;
        tmpValue=.63f;
		ProbRange[cLetter]=ProbRange[cLetter-1]+tmpValue;
		Vow[vow] = Letter[cLetter];
		VowRange [vow] = VowRange [vow - 1] + tmpValue;
		vow++;
		cLetter++;

		//ß letter
		Letter[cLetter]='ß';
        // ß resumes ConsRange from z's entry, which was the last consonant written before the
        // three vowels.
        LetterVal[cLetter] = 3;
        tmpValue=.15f;
		ProbRange[cLetter]=ProbRange[cLetter-1]+tmpValue;
		Cons[cons] = Letter[cLetter];
		ConsRange [cons] = ConsRange [cons - 1] + tmpValue;
		cons++;
		cLetter++;

		// Records 30 letters, 8 vowels and 22 consonants.
		totalPercentageNumber = ProbRange[cLetter - 1];
        TotalVowNum = VowRange[vow - 1];
        TotalConsNum = ConsRange[cons - 1];
        TotalLetters = cLetter;
        TotalVows = vow;
        TotalCons = cons;

    }

    /// <summary>
    /// Builds 24 letters: k and x are absent, with 5 vowels and 19 consonants. Lookups for k or x
    /// fall to the not-found paths: GetLetterValue returns 1, GetIndexOfLetter −1,
    /// GetLetterProbability 0, and GetWordValue adds nothing.
    /// </summary>
    private void ItValues()
    {

        float tmpValue;

        int cLetter = 0;
        int vow = 0;
        int cons = 0;

        
		Letter[cLetter] = 'a';
        LetterVal[cLetter] = 1;
        tmpValue = 12.39f;
        ProbRange[cLetter] = tmpValue;
        Vow[vow] = Letter[cLetter];
        VowRange[vow] = tmpValue;
        vow++;
        cLetter++;

        Letter[cLetter] = 'b';
        LetterVal[cLetter] = 2;
        tmpValue = .93f;
        ProbRange[cLetter] = ProbRange[cLetter-1] + tmpValue;
        Cons[cons] = Letter[cLetter];
        // First consonant: b seeds ConsRange with 0.93.
        ConsRange[cons] = tmpValue;
        cons++;
        cLetter++;

        Letter[cLetter] = 'c';
        LetterVal[cLetter] = 1;
        tmpValue = 4.50f;
		ProbRange [cLetter] = ProbRange [cLetter - 1] + tmpValue;
		Cons[cons] = Letter[cLetter];
		ConsRange [cons] = ConsRange [cons - 1] + tmpValue;
		cons++;
		cLetter++;

		Letter[cLetter] = 'd';
        LetterVal[cLetter] = 1;
        tmpValue = 3.74f;
		ProbRange [cLetter] = ProbRange [cLetter - 1] + tmpValue;
		Cons[cons] = Letter[cLetter];
		ConsRange [cons] = ConsRange [cons - 1] + tmpValue;
		cons++;
		cLetter++;

		Letter[cLetter] = 'e';
        LetterVal[cLetter] = 1;
        tmpValue = 12.05f;
		ProbRange [cLetter] = ProbRange [cLetter - 1] + tmpValue;
		Vow[vow] = Letter[cLetter];
		VowRange [vow] = VowRange [vow - 1] + tmpValue;
		vow++;
		cLetter++;

        Letter[cLetter] = 'f';
        LetterVal[cLetter] = 2;
        tmpValue = 1.15f;
		ProbRange [cLetter] = ProbRange [cLetter - 1] + tmpValue;
		Cons[cons] = Letter[cLetter];
		ConsRange [cons] = ConsRange [cons - 1] + tmpValue;
		cons++;
		cLetter++;

        Letter[cLetter] = 'g';
        LetterVal[cLetter] = 2;
        tmpValue = 1.64f;
		ProbRange [cLetter] = ProbRange [cLetter - 1] + tmpValue;
		Cons[cons] = Letter[cLetter];
		ConsRange [cons] = ConsRange [cons - 1] + tmpValue;
		cons++;
		cLetter++;
		
		Letter[cLetter] = 'h';
        LetterVal[cLetter] = 3;
        tmpValue = .63f;
		ProbRange [cLetter] = ProbRange [cLetter - 1] + tmpValue;
		Cons[cons] = Letter[cLetter];
		ConsRange [cons] = ConsRange [cons - 1] + tmpValue;
		cons++;
		cLetter++;

		Letter[cLetter] = 'i';
        LetterVal[cLetter] = 1;
        tmpValue = 10.18f;
		ProbRange [cLetter] = ProbRange [cLetter - 1] + tmpValue;
		Vow[vow] = Letter[cLetter];
		VowRange [vow] = VowRange [vow - 1] + tmpValue;
		vow++;
		cLetter++;

		Letter[cLetter] = 'j';
        LetterVal[cLetter] = 3;
        tmpValue = .01f;
		ProbRange [cLetter] = ProbRange [cLetter - 1] + tmpValue;
		Cons[cons] = Letter[cLetter];
		ConsRange [cons] = ConsRange [cons - 1] + tmpValue;
		cons++;
		cLetter++;

		// l directly follows j because k is not in this table, so every index from here on is one
		// lower than in the a-to-z tables.
		Letter[cLetter] = 'l';
        LetterVal[cLetter] = 1;
        tmpValue = 6.51f;
		ProbRange [cLetter] = ProbRange [cLetter - 1] + tmpValue;
		Cons[cons] = Letter[cLetter];
		ConsRange [cons] = ConsRange [cons - 1] + tmpValue;
		cons++;
		cLetter++;

		Letter[cLetter] = 'm';
        LetterVal[cLetter] = 2;
        tmpValue = 2.51f;
		ProbRange [cLetter] = ProbRange [cLetter - 1] + tmpValue;
		Cons[cons] = Letter[cLetter];
		ConsRange [cons] = ConsRange [cons - 1] + tmpValue;
		cons++;
		cLetter++;

		Letter[cLetter] = 'n';
        LetterVal[cLetter] = 1;
        tmpValue = 6.89f;
		ProbRange [cLetter] = ProbRange [cLetter - 1] + tmpValue;
		Cons[cons] = Letter[cLetter];
		ConsRange [cons] = ConsRange [cons - 1] + tmpValue;
		cons++;
		cLetter++;

		Letter[cLetter] = 'o';
        LetterVal[cLetter] = 1;
        tmpValue = 9.83f;
		ProbRange [cLetter] = ProbRange [cLetter - 1] + tmpValue;
		Vow[vow] = Letter[cLetter];
		VowRange [vow] = VowRange [vow - 1] + tmpValue;
		vow++;
		cLetter++;

        Letter[cLetter] = 'p';
        LetterVal[cLetter] = 2;
        tmpValue = 3.05f;
		ProbRange [cLetter] = ProbRange [cLetter - 1] + tmpValue;
		Cons[cons] = Letter[cLetter];
		ConsRange [cons] = ConsRange [cons - 1] + tmpValue;
		cons++;
		cLetter++;

        Letter[cLetter] = 'q';
        LetterVal[cLetter] = 3;
        tmpValue = .5f;
		ProbRange [cLetter] = ProbRange [cLetter - 1] + tmpValue;
		Cons[cons] = Letter[cLetter];
		ConsRange [cons] = ConsRange [cons - 1] + tmpValue;
		cons++;
		cLetter++;

		Letter[cLetter] = 'r';
        LetterVal[cLetter] = 1;
        tmpValue = 6.37f;
		ProbRange [cLetter] = ProbRange [cLetter - 1] + tmpValue;
		Cons[cons] = Letter[cLetter];
		ConsRange [cons] = ConsRange [cons - 1] + tmpValue;
		cons++;
		cLetter++;

		Letter[cLetter] = 's';
        LetterVal[cLetter] = 1;
        tmpValue = 4.98f;
		ProbRange [cLetter] = ProbRange [cLetter - 1] + tmpValue;
		Cons[cons] = Letter[cLetter];
		ConsRange [cons] = ConsRange [cons - 1] + tmpValue;
		cons++;
		cLetter++;

		Letter[cLetter] = 't';
        LetterVal[cLetter] = 1;
        tmpValue = 5.62f;
		ProbRange [cLetter] = ProbRange [cLetter - 1] + tmpValue;
		Cons[cons] = Letter[cLetter];
		ConsRange [cons] = ConsRange [cons - 1] + tmpValue;
		cons++;
		cLetter++;

		Letter[cLetter] = 'u';
        LetterVal[cLetter] = 2;
        tmpValue = 3.19f;
		ProbRange [cLetter] = ProbRange [cLetter - 1] + tmpValue;
		Vow[vow] = Letter[cLetter];
		VowRange [vow] = VowRange [vow - 1] + tmpValue;
		vow++;
		cLetter++;

        Letter[cLetter] = 'v';
        LetterVal[cLetter] = 2;
        tmpValue = 2.10f;
		ProbRange [cLetter] = ProbRange [cLetter - 1] + tmpValue;
		Cons[cons] = Letter[cLetter];
		ConsRange [cons] = ConsRange [cons - 1] + tmpValue;
		cons++;
		cLetter++;

        Letter[cLetter] = 'w';
        LetterVal[cLetter] = 3;
        tmpValue = .03f;
		ProbRange [cLetter] = ProbRange [cLetter - 1] + tmpValue;
		Cons[cons] = Letter[cLetter];
		ConsRange [cons] = ConsRange [cons - 1] + tmpValue;
		cons++;
		cLetter++;

        Letter[cLetter] = 'y';
        LetterVal[cLetter] = 3;
        tmpValue = .02f;
		ProbRange [cLetter] = ProbRange [cLetter - 1] + tmpValue;
		Cons[cons] = Letter[cLetter];
		ConsRange [cons] = ConsRange [cons - 1] + tmpValue;
		cons++;
		cLetter++;

		Letter[cLetter] = 'z';
        LetterVal[cLetter] = 2;
        tmpValue = 1.18f;
		ProbRange [cLetter] = ProbRange [cLetter - 1] + tmpValue;
		Cons[cons] = Letter[cLetter];
		ConsRange [cons] = ConsRange [cons - 1] + tmpValue;
		cons++;
		cLetter++;

		// Records 24 letters, 5 vowels and 19 consonants.
		totalPercentageNumber = ProbRange[cLetter - 1];
        TotalVowNum = VowRange[vow - 1];
        TotalConsNum = ConsRange[cons - 1];
        TotalLetters = cLetter;
        TotalVows = vow;
        TotalCons = cons;

    }

    /// <summary>
    /// Logs the active table with Debug.Log. Each printed range is a running sum, so a letter's own
    /// weight is the difference from the line above.
    /// </summary>
    private void prtNumbers()
	{

		Debug.Log ("Language: " + lang);
		Debug.Log ("----------");
		Debug.Log ("Letters: " + TotalLetters +", total %: " + totalPercentageNumber);
		for (int i = 0; i < TotalLetters; i++) {
			Debug.Log ("Letter " + Letter [i] + " range: " + ProbRange [i]);
		}
		Debug.Log ("----------");
		Debug.Log ("Vowels: " + TotalVows +", total %: " + TotalVowNum);
		for (int i = 0; i < TotalVows; i++) {
			Debug.Log ("Vowel " + Vow [i] + " range: " + VowRange [i]);
		}
		Debug.Log ("----------");
		Debug.Log ("Consonants: " + TotalCons +", total %: " + TotalConsNum);
		for (int i = 0; i < TotalCons; i++) {
			Debug.Log ("Cons " + Cons[i] + " range: " + ConsRange [i]);
		}

	}

	/// <summary>
	/// Weighted draw over the whole table: a uniform float in [0, totalPercentageNumber] is matched
	/// to the first letter whose running sum reaches it. In EnValues a draw of 10.0 passes a
	/// (8.167) and b (9.659) and stops at c (12.441), so c owns the interval (9.659, 12.441], which
	/// is as wide as its weight 2.782.
	/// </summary>
	public string selectLetter()
	{

		float rndLetterSelectorNum = UnityEngine.Random.Range (0.0f, totalPercentageNumber);

		for (int i = 0; i < TotalLetters; i++) {

			// Using <= keeps a draw exactly equal to the total on the last letter, since
			// UnityEngine.Random.Range with floats can return its maximum.
			if (rndLetterSelectorNum <= ProbRange[i])
			{
				return Letter [i].ToString ();

			}


		}

		// Reached only when no running sum reaches the draw, for example when TotalLetters is 0.
		// The failure is reported to Bugsnag and the first table entry is returned.
		Bugsnag.Notify (new Exception ("failed to select a letter for random value: " + rndLetterSelectorNum + " & lang: " + lang));
		return Letter [0].ToString ();


	}

    // overrides regular selection when a more balanced selection is preferred
    public char SelectChar(Vector2 minMaxProb, char toExclude)
    {
        // Combines a weighted start with a weight window. The start letter is drawn in proportion
        // to weight, then the table is walked circularly from it, and the first letter whose own
        // weight lies strictly between minMaxProb.x and minMaxProb.y and which is not toExclude is
        // returned.
        float letterProb = 0f;

        int rndStart=0, combinedIndex = 0;

        float rndLetterSelectorNum = UnityEngine.Random.Range(0.0f, totalPercentageNumber);

        for (int i = 0; i < TotalLetters; i++)
        {
            if (rndLetterSelectorNum <= ProbRange[i])
            {
                // rndStart stays 0 if no running sum reaches the draw, so the walk then begins at
                // the first letter.
                rndStart = i;
                break;
            }

        }

        for (int i = 0; i < TotalLetters; i++)
        {

            // The modulo wraps the walk: in a 26-letter table, rndStart 24 visits 24, 25, 0, 1 and
            // onward up to 23, checking each letter exactly once.
            combinedIndex = (i + rndStart) % TotalLetters;
            // A letter's own weight is recovered from the running sums; index 0 has no
            // predecessor, so its weight is ProbRange[0] itself. In EnValues, c gives 12.441 −
            // 9.659 = 2.782.
            letterProb = combinedIndex < 1 ? ProbRange[combinedIndex] : ProbRange[combinedIndex] - ProbRange[combinedIndex - 1];

            // Both bounds are strict, so the window (2.782, 5) rejects c. A window with x ≥ y
            // matches no letter.
            if (letterProb > minMaxProb.x && letterProb < minMaxProb.y && Letter[combinedIndex] != toExclude)  
            {
				return Letter [combinedIndex];
            }

        }

        // No letter fit the window. After the report, the weighted start letter is returned, even
        // if it lies outside the window or equals toExclude.
        Bugsnag.Notify(new Exception("failed to select a letter for random value: " + rndLetterSelectorNum + " & lang: " + lang));
        return Letter[rndStart];
	}

    /// <summary>
    /// With the default maxProb of 100, the board's vowel balance is checked first: VowelOverride
    /// forces a weighted vowel and ConsonantOverride a weighted consonant. Otherwise a weighted
    /// letter is drawn. When maxProb is below 99, the table is walked circularly from that letter
    /// until one has an own weight of at most maxProb and is not toExclude. toExclude is honoured
    /// only in that capped walk.
    /// </summary>
    public char SelectChar(int activeTiles, int vowels, float maxProb = 100f, char toExclude = '\0')
    {
        // maxProb exactly 99 is neither above nor below 99, so it skips the overrides and the
        // capped walk and returns the plain weighted letter.
        if (maxProb > 99f)
        {
            // The vowel check runs first. With a non-negative tile count the two overrides cannot
            // both be true, because the vowel threshold uses TotalVowNum − 12 and the consonant
            // threshold uses TotalVowNum + 12.
            if (VowelOverride(activeTiles, vowels))
                return SelectVowel()[0];

            if (ConsonantOverride(activeTiles, vowels))
                return SelectConsonant()[0];
        }
        char letter = '\0';

        int rndStart=0, combinedIndex = 0;

        // The same weighted draw as selectLetter, but only the index is kept, as a starting point.
        float rndLetterSelectorNum = UnityEngine.Random.Range(0.0f, totalPercentageNumber);

        for (int i = 0; i < TotalLetters; i++)
        {
            if (rndLetterSelectorNum <= ProbRange[i])
            {
                rndStart = i;
                break;
            }

        }

        if (maxProb < 99f)
        {
            for (int i = 0; i < TotalLetters; i++)
            {

                // Circular walk from the weighted start, as in the Vector2 overload, so every
                // letter is tried once.
                combinedIndex = (i + rndStart) % TotalLetters;
                letter = Letter[combinedIndex];

                // The cap is inclusive, unlike the strict window in the Vector2 overload. In
                // ItValues with maxProb 1, b (0.93) passes and c (4.50) does not.
                if (GetLetterProbability(letter) <= maxProb && letter != toExclude)  
                { 
                    return letter;
                }

            }
        }
        else return Letter[rndStart];

        // Reached only when every letter exceeds maxProb or equals toExclude. After the report,
        // Letter[0] is returned without checking it against the cap or the exclusion.
        Bugsnag.Notify(new Exception("failed to select a letter for random value: " + rndLetterSelectorNum + " & lang: " + lang));
        return Letter[0];
    }

    // builds an array of letters of requested size, where vowels and consonants numbers are more balanced and generally relevant to the language
    public char[] BuildBalancedBoard(int length)
    {
        // Fills length slots one at a time, deciding vowel or consonant from the running ratio.
        // Vowels are drawn without repeats while unused ones remain. Consonants are drawn without
        // repeats inside a weight window that pushes the average consonant weight toward the
        // language mean, and at most one consonant of value 3 is allowed.
        List<char> letters = new List<char>(); // we will store the selected letters in there
        // Own weights of the consonants chosen so far, in pick order. Vowels are not recorded, so
        // the bias steers consonants only.
        List<float> probabilities = new List<float>();

		float bias = 0f;
		// Mean consonant weight of the language, the target the bias compares against: for
		// EnValues, 61.899 / 21 ≈ 2.948.
		float probBias = TotalConsNum / TotalCons;
        // Both counters start at 1 rather than 0, acting as one phantom vowel and one phantom
        // consonant that smooth the ratio. Each ends one above its real count.
        int vowels = 1; int cons = 1;

        char newChar = '\0';
        bool returnVowel = true;

        // neverToHard lets at most one repeated high-weight vowel through per board. hasHardLetter
        // turns on at the first consonant valued above 2.
        bool neverToHard = false, hasHardLetter = false;

        Vector2 minMaxProb = new Vector2();

        for(int i = 0; i < length; i++) // iterate to fill the board up to required length
        {
            // Slot 0 is always a vowel. For later slots, the smoothed vowel share vowels / (vowels
            // + cons) is compared with the language's vowel share TotalVowNum /
            // totalPercentageNumber.
            if (i < 1) returnVowel = true;
            else  
            {
                // Trace for EnValues, share 38.1 / 99.999 ≈ 0.381. After the first vowel: 2/3, 2/4
                // and 2/5 are not below it, so three consonants follow. Then 2/6 ≈ 0.333 gives a
                // vowel, 3/7 ≈ 0.429 a consonant and 3/8 = 0.375 a vowel, so the board starts V C
                // C C V C V.
                returnVowel = ((float)vowels / (float)(vowels + cons) < TotalVowNum / totalPercentageNumber);
            }

            if (returnVowel) // the we need a vowel
            {
                newChar = SelectVowel()[0]; // select a random vowel

                // The vowels <= TotalVows guard stops the redraws once every vowel is on the
                // board. vowels runs one above the number placed, so with 5 vowels the loop only
                // runs while 4 or fewer are placed, when an unused vowel still exists; after that,
                // repeats are accepted.
                while (vowels <= TotalVows && letters.Contains(newChar)) // find one we didn't select until now
                {
                    // On boards longer than 9, the first redraw that hits a repeated vowel
                    // weighing more than 8 keeps the repeat and sets neverToHard, so this happens
                    // at most once per board. In EnValues only a (8.167) and e (12.702) weigh more
                    // than 8.
                    if (!neverToHard && length > 9)
                    {
                        if (GetLetterProbability(newChar) > 8f)
                        {
                            neverToHard = true; // at least one vowel has to be easy to select
                            break;
                        }
                    }
                    newChar = SelectVowel()[0];
                }

                letters.Add(newChar);
                vowels++;
            }
            else // else we need a consonant
            {
                if (probabilities.Count > 0) // don't balance if this is the first consonant
                {
                    // Mean own weight of the consonants placed so far, used to measure how far the
                    // board has drifted from the language mean.
                    float avgProb = 0f;

                    foreach (float p in probabilities) // calculate the mean letter probability of consonants up until now
                    {
                        avgProb += p;
                    }

                    // A positive bias means the consonants so far are lighter than the language
                    // mean, and a negative bias means heavier. In EnValues a first consonant k
                    // (0.772) gives 2.948 − 0.772 = 2.176, while t (9.056) gives −6.108, which is
                    // then clamped to −10 at most on either side.
                    bias = probBias - avgProb / probabilities.Count; // bias to balance

                    // normalize the bias as not to be extreme
                    if (bias < -10f)
                        bias = -10f;
                    else if (bias > 10f)
                        bias = 10f;

                    // Lower window bound: 0 for a positive bias, −bias for a bias in [−5, 0], and
                    // 5 below −5. So bias −6.108 gives 5, bias −2 gives 2, and bias 0 gives 0.
                    minMaxProb.x = bias > 0f ? 0f : bias < -5f ? 5f : -bias;
                    // Upper window bound: 15 for a negative bias. Otherwise Mathf.Lerp moves from
                    // 15 toward 3 as the bias grows to 5, and since Lerp clamps t to [0, 1], any
                    // bias of 5 or more gives 3. Bias 2.176 gives t = 0.435 and y = 15 − 12 ×
                    // 0.435 ≈ 9.78.
                    minMaxProb.y = bias < 0f ? 15f : Mathf.Lerp(15f, 3f, bias / 5f);

                }
                else
                {
                    // A zero window tells SelectConsonant to use its plain weighted draw, so the
                    // first consonant is chosen purely by weight.
                    minMaxProb = Vector2.zero;
                }

                // SelectConsonant returns a one-character string; [0] takes the char.
                newChar = SelectConsonant(minMaxProb)[0];

                // Redraws until a consonant not yet on the board comes up and, once a hard
                // consonant is present, one of value 2 or less. There is no cap on redraws, so
                // this loop only ends when such a consonant is drawn.
                while (letters.Contains(newChar)  // select a letter we didn't select so far
                    || (hasHardLetter && GetLetterValue(newChar)>2)
                    ) 
                {
                    newChar = SelectConsonant(minMaxProb)[0];
                }

                letters.Add(newChar);
                // Records the consonant's own weight, not its running sum, so the next pass
                // averages real per-letter weights.
                probabilities.Add(GetLetterProbability(newChar));

                // Only consonants can set hasHardLetter; a vowel of value 3 neither sets it nor is
                // limited by it.
                if (GetLetterValue(newChar) > 2 && !hasHardLetter)
                {
                    hasHardLetter = true;
                }

                cons++;

            }
        }

        // Returns exactly length letters in pick order; a length of 0 or less returns an empty
        // array.
        return letters.ToArray();
    }

	/// <summary>
	/// Weighted vowel draw over VowRange, returned as a one-character string. In EnValues a draw of
	/// 30 passes a (8.167), e (20.869) and i (27.835) and returns o (35.342).
	/// </summary>
	public string SelectVowel()
	{

		float rndVowelSelector = UnityEngine.Random.Range (0.0f, TotalVowNum);

		for (int i = 0; i < TotalVows; i++) {

			if (rndVowelSelector <= VowRange [i]) {
				return Vow [i].ToString ();

			}


		}

		// Reached when TotalVows is 0 or no vowel sum reaches the draw; the failure is reported
		// and the first vowel is returned.
		Bugsnag.Notify (new Exception ("failed to select a vowel for random value: " + rndVowelSelector + " & lang: " + lang));
		return Vow [0].ToString ();

	}

	/// <summary>
	/// The default zero window uses the plain weighted draw over ConsRange. With a window, the
	/// first consonant whose running sum reaches the draw is returned only if that running sum, not
	/// its own weight, lies strictly inside the window. Otherwise the search restarts just after
	/// that consonant and walks circularly, this time testing each consonant's own weight.
	/// </summary>
	public string SelectConsonant(Vector2 minMaxProb = new Vector2())
	{

		float rndConsonantSelector = UnityEngine.Random.Range (0.0f, TotalConsNum);

        // Vector2.zero is the parameter's default, so only an explicitly non-zero window enters
        // the filtered path; BuildBalancedBoard passes zero for its first consonant.
        if(minMaxProb != Vector2.zero)
        {
            int rndStart = 0; 
            for (int i = 0; i < TotalCons; i++) {

                if (rndConsonantSelector <= ConsRange [i]) {

                    // Trace in EnValues with window (0, 9.78): a draw of 3.0 stops at c, whose
                    // running sum 4.274 fits, so c is returned. A draw of 20.0 stops at l, whose
                    // sum 23.814 does not fit, so l's index, 8, becomes the restart point.
                    if(ConsRange[i]>minMaxProb.x && ConsRange[i] < minMaxProb.y)
				        return Cons [i].ToString();
                    else
                    {
                        rndStart = i;
                        break;
                    }
            
                }
            
		    }

            // The walk starts one past the rejected consonant, which is then tried last. From l at
            // index 8 the walk begins at m (index 9), whose own weight 2.406 fits (0, 9.78), so m
            // is returned.
            rndStart++;
            int combinedIndex = 0;
            float letterProb = 0f;

            for (int i = 0; i < TotalCons; i++)
            {

                combinedIndex = (i + rndStart) % TotalCons;
                // Own weight through GetLetterProbability, which searches the whole Letter array
                // for each candidate.
                letterProb = GetLetterProbability(Cons[combinedIndex]);

                // Strict bounds: in EnValues, the window (5, 15) that follows a heavy first
                // consonant admits only h 6.094, n 6.749, r 5.987, s 6.327 and t 9.056.
                if (letterProb > minMaxProb.x && letterProb < minMaxProb.y)
                {
                    return Cons[combinedIndex].ToString();
                }

            }
        }
        else
        {
            // Plain weighted draw, the same scheme as SelectVowel but over ConsRange.
            for (int i = 0; i < TotalCons; i++)
            {
                if (rndConsonantSelector <= ConsRange[i])
                {
                    return Cons[i].ToString();
                }
            }
        }

		// Reached when no consonant's own weight fits the window. Cons[0] is returned, and
		// BuildBalancedBoard keeps redrawing if it is already on the board.
		Bugsnag.Notify(new Exception ("failed to select a consonant for random value: " + rndConsonantSelector + " & lang: " + lang));
		return Cons[0].ToString();
	}

	/// <summary>
	/// Only the first character is looked up, so "ab" scores as a. An empty string throws
	/// IndexOutOfRangeException.
	/// </summary>
	public int GetLetterValue(string letter)
	{
		char l = letter [0];

		for (int k = 0; k < TotalLetters; k++) {

			if (Letter [k] == l) {
				return LetterVal [k];
			}

		}

		Debug.Log ("couldn't find the value of letter " + letter);

		// A character missing from the active table is logged and scores 1, so it never counts as
		// hard.
		return 1;

	}
		
	/// <summary>
	/// Char version of the lookup. BuildBalancedBoard uses it to spot hard consonants (value above
	/// 2); unknown characters score 1.
	/// </summary>
	public int GetLetterValue(char letter)
	{
		
		for (int k = 0; k < TotalLetters; k++) {

			if (Letter [k] == letter) {
				return LetterVal [k];
			}

		}

		Debug.Log ("couldn't find the value of letter " + letter);

		return 1;

	}

	/// <summary>
	/// Sums LetterVal over the word's characters. Characters missing from the table add 0 silently,
	/// unlike GetLetterValue, which scores them 1. Matching is an exact char comparison, so
	/// upper-case letters find nothing in these lower-case tables. In EnValues, "cab" scores 2 + 1
	/// + 2 = 5.
	/// </summary>
	public int GetWordValue(string word)
	{

		int wordValue = 0;

		for (int i = 0; i < word.Length; i++) {

			for (int k = 0; k < TotalLetters; k++) {

				if (Letter [k] == word [i]) {
					wordValue += LetterVal [k];
					// Stops at the first match; letters are unique within each table, so each
					// character adds its value once.
					break;
				}

			}

		}

		return wordValue;
	}

    /// <summary>
    /// Position within Letter, which also indexes ProbRange and LetterVal.
    /// </summary>
    public int GetIndexOfLetter(char l)
    {
        for (int i = 0; i < TotalLetters; i++)
        {
            if (Letter[i] == l) return i;
        }

        // −1 means the character is not in the active table, for example 'k' under ItValues.
        return -1;
    }

    /// <summary>
    /// Returns a letter's own weight by taking the difference of neighbouring running sums, or 0
    /// for a character not in the table. It scans the full capacity of Letter, not just the
    /// TotalLetters filled slots.
    /// </summary>
    public float GetLetterProbability(char letter)
    {
        float l = 0f;

        for (int i = 0; i < Letter.Length; i++)
        {
            if (Letter[i].Equals(letter))
            {
                // Index 0 has no predecessor, so its weight is the first running sum itself. In
                // EnValues, a returns 8.167 and c returns 12.441 − 9.659 = 2.782.
                if (i < 1) l = ProbRange[0];
                else l = ProbRange[i] - ProbRange[i - 1];
            }
        }

        return l;

    }

    public char[] GetLangLetters()
    {
        // Copies only the filled slots into a new array in build order, so callers can modify the
        // result without touching the table.
        var array = new char[TotalLetters];

        for (int i = 0; i < array.Length; i++)
        {
            array[i] = Letter[i];
        }

        return array;
    }

    /// <summary>
    /// Returns the summed vowel weight, not a share of the total: 38.1 for EnValues, and about
    /// 45.07 for EsValues.
    /// </summary>
    public float VowelPercentage()
    {
        return TotalVowNum;
    }

    /// <summary>
    /// True when the board has fewer vowels than activeTiles × (TotalVowNum − 12) /
    /// totalPercentageNumber. In EnValues the factor is (38.1 − 12) / 99.999 ≈ 0.261, so with 20
    /// tiles the threshold is 5.22 and 5 or fewer vowels trigger it.
    /// </summary>
    public bool VowelOverride(int ActiveTiles,int Vowels)
    {
        if (ActiveTiles * ((TotalVowNum - 12f) / totalPercentageNumber) > Vowels)
            return true;
        else return false;
    }

    /// <summary>
    /// True when the board has more vowels than activeTiles × (TotalVowNum + 12) /
    /// totalPercentageNumber. In EnValues the factor is ≈ 0.501, so with 20 tiles the threshold is
    /// 10.02: 11 or more vowels trigger it, and from 6 to 10 neither override fires.
    /// </summary>
    public bool ConsonantOverride(int ActiveTiles, int Vowels)
    {
        if (ActiveTiles * ((TotalVowNum + 12f) / totalPercentageNumber) < Vowels)
            return true;
        else return false;
    }
}
