/*
 * Moves this object along one guide path, node by node, showing a particle trail on the matching
 * child, then tells the caller's LineDrawer that the guide is done. StartFollow loads the nodes
 * and starts a DOTween move. Each move's OnComplete callback starts the next one, so only one
 * tween runs at a time and currentNode marks progress.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

using UnityEngine.UI.Extensions;

public class PointsFollower : MonoBehaviour {
    float moveSpeed = 1.5f;
	private bool doAnimation;
	private List<Vector3> pathNode;
	private float timer;
	private Vector3 currentPositionHolder;
	private int currentNode;

	public  GameObject callerObj;

	private int currentPathVal;
	// Use this for initialization
	void Start () {
	}
	
	void CheckNode(){
		timer = 0;
		currentPositionHolder = pathNode[currentNode];
	}

	// Update is called once per frame
	void Update () {
	}

	public void StartFollow(int currentPath){
        Debug.Log("start follow... currentPath= " + currentPath);
		pathNode = new List<Vector3>();
		currentPathVal = currentPath;
		// currentPath is 1-based: path 1 uses child 0 here and child 0 of GuideContainer. That
		// guide child needs at least one child of its own, or pathNode[0] throws.
		ShowParticles(transform.GetChild(currentPathVal -1));
		foreach (Transform child in GameObject.Find("GuideContainer").transform.GetChild(currentPathVal -1).transform)
		{
			// Each node is shifted 50 right and 50 down from its guide point.
			pathNode.Add(new Vector3(child.localPosition.x+50, child.localPosition.y - 50, child.localPosition.z));
		}
		currentNode = 0;
		CheckNode();
		transform.localPosition =  currentPositionHolder ;

		transform.DOLocalMove(currentPositionHolder, GetTimeForSinglePieceAnim(), false).SetEase(Ease.Linear).OnComplete(OnSinglePieceDrawn);
	}

	void OnSinglePieceDrawn(){
		if(currentNode < pathNode.Count - 1){
			currentNode ++;
			CheckNode();
			transform.DOLocalMove(currentPositionHolder, GetTimeForSinglePieceAnim(), false).SetEase(Ease.Linear).OnComplete(OnSinglePieceDrawn);
		}else{
			doAnimation = false;
			OnSingleAnimationEnded();
		}
	}

	float GetTimeForSinglePieceAnim(){
		float speed = 250;
		// Duration keeps a constant speed of 250 units per second, so a node 500 units away takes
		// 2 s. The first move starts at its target and takes 0.
		return Vector3.Distance(currentPositionHolder, transform.localPosition)/speed;
	}

	void OnSingleAnimationEnded(){
        Debug.Log("OnSingleAnimationEnded");
		HideParticles(transform.GetChild(currentPathVal - 1));
		callerObj.GetComponent<LineDrawer>().OnEndSingleGuideTutorial();
		CheckNode();
		transform.localPosition = currentPositionHolder;
	}

	void HideParticles(Transform child){
		child.GetComponent<UIParticleSystem>().particleTexture = Resources.Load("WritingGame/imgTutorial/part_void") as Texture;
		child.GetComponent<UIParticleSystem>().particleSprite = Resources.Load<Sprite>("WritingGame/imgTutorial/part_void");
	}

	void ShowParticles(Transform child){
		child.GetComponent<UIParticleSystem>().particleTexture = Resources.Load("WritingGame/imgTutorial/part1") as Texture;
		child.GetComponent<UIParticleSystem>().particleSprite = Resources.Load<Sprite>("WritingGame/imgTutorial/part1");
		child.gameObject.SetActive(true);
	}
}
