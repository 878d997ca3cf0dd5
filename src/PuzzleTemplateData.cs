/*
 * Sorts solution strings into five lists by a two-letter tag they contain. It hands back the list
 * that fits an act's mix of double cannons and portal cannon. IsTemplateValid reports whether the
 * lists hold enough solutions for that act.
 */
using UnityEngine;
using System.Collections;

public class PuzzleTemplateData {
	public bool isUsed;
	
	ArrayList tSolutionArray;
	ArrayList tdSolutionArray;
	ArrayList tpSolutionArray;
	ArrayList txSolutionArray;
	ArrayList tzSolutionArray;
	
	// Holds an array template solutions that can be used
	// to create act puzzles
	public PuzzleTemplateData () {
		tSolutionArray = new ArrayList();
		tdSolutionArray = new ArrayList();
		tpSolutionArray = new ArrayList();
		txSolutionArray = new ArrayList();
		tzSolutionArray = new ArrayList();
	}
	
	public void AddSolution (string solutionString) {
		// Tags are tested in the order td, tp, tx, tz, so a string with several tags lands in the
		// first matching list; strings with none go to the plain list.
		if (solutionString.Contains("td")) {
			tdSolutionArray.Add(solutionString);
		} else if (solutionString.Contains("tp")) {
			tpSolutionArray.Add(solutionString);
		} else if (solutionString.Contains("tx")) {
			txSolutionArray.Add(solutionString);
		} else if (solutionString.Contains("tz")) {
			tzSolutionArray.Add(solutionString);
		} else {
			tSolutionArray.Add(solutionString);
		}
	}
	
	public string[] GetSolutionStringArray (ActData actData)
	{
		// More than one double cannon selects tz before the portal flag is looked at; exactly one
		// cannon with a portal selects tx.
		if (actData.NumDoubleCannons > 1) {
			return tzSolutionArray.ToArray (typeof(string)) as string[];
		} else if (actData.NumDoubleCannons > 0 && actData.HasPortalCannon) {
			return txSolutionArray.ToArray (typeof(string)) as string[];
		} else if (actData.NumDoubleCannons > 0) {
			return tdSolutionArray.ToArray (typeof(string)) as string[];
		} else if (actData.HasPortalCannon) {
			return tpSolutionArray.ToArray (typeof(string)) as string[];
		} else {
			return tSolutionArray.ToArray (typeof(string)) as string[];
		}
	}
	
	public bool IsTemplateValid (ActData actData) 
	{
		// The checks fall through in order, so one act may need several lists to hold five or
		// more. For example, two double cannons with a portal needs tz, td, tx and tp.
		if (actData.NumDoubleCannons > 1 && tzSolutionArray.Count < 5) {
			return false;
		} else if (actData.NumDoubleCannons > 0 && tdSolutionArray.Count < 5) {
			return false;
		} else if (actData.HasPortalCannon && actData.NumDoubleCannons > 0 && txSolutionArray.Count < 5) {
			return false;
		} else if (actData.HasPortalCannon && tpSolutionArray.Count < 5) {
			return false;
		} else if (actData.NumDoubleCannons == 0 && !actData.HasPortalCannon && tSolutionArray.Count < 5) {
			return false;
		}
		return true;
	}
	
	public string GetTemplateInfo () 
	{
		return "Number of double dots: " + tzSolutionArray.Count;
	}
	
	public string GetNumberOfOrdinaryDots () 
	{
		return tSolutionArray.Count.ToString();
	}
}
