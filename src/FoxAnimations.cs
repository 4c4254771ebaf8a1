/*
 * Drives a procedural, bone-by-bone animation of a fox rig on its own transform. Start tags every
 * descendant with "Bone", gathers the tagged objects, and selects the standing state. From then
 * on, Update swings named bones each frame between two Euler-angle triples, using a sine wave of
 * Time.time for the chosen state. ChangeAnim is the single entry point for a state change: it
 * stores the state number and raises init_pos, so the next Update first applies that state's fixed
 * pose and material once. In the touched state, a one-second coroutine tilts and shifts the body
 * and then returns the fox to standing.
 */
using UnityEngine;
 using System.Collections;		// needed to implement IEnumerator
 
 
 public class FoxAnimations : MonoBehaviour
 {
 
	// // // // Variables // // // //	
	
	private GameObject[] bones;

    /// <summary>
    /// Update compares these values as ints against n_animation. ChangeAnim only accepts 0 through
    /// 4, so idle (5) can never be selected and has no branch in Update.
    /// </summary>
    public enum Animation_states
    {
        standing = 0,
		cheering = 1,
        sayhello = 2,
        confused = 3,
        touched = 4,
        idle = 5
    };

    /// <summary>
    /// Multiplies the angular rate of every oscillation in Update. A bone with factor k completes
    /// one swing cycle every 2 / (frequency * k) seconds. For example, with 0.7 and k = 2 the cycle
    /// is about 1.43 s, and with k = 0.4 it is about 7.14 s.
    /// </summary>
    public float frequency = 0.7f;
	/// <summary>
	/// Current state as an int. It starts at 0 (standing) and is written only by ChangeAnim, which
	/// rejects values outside 0 to 4.
	/// </summary>
	private int n_animation;
 	/// <summary>
 	/// Set to true by ChangeAnim and cleared by Update after it applies the state's one-shot pose
 	/// and material. It starts true, so the very first frame applies the standing pose.
 	/// </summary>
 	private bool init_pos= true;
	/// <summary>
	/// Guard for the touched state, so that TouchedAnimation is started once rather than every
	/// frame. TouchedAnimation clears it when it finishes.
	/// </summary>
	private bool is_touched = false;
 

	/// <summary>
	/// Captured in Start before any pose moves the root. The pose methods and TouchedAnimation
	/// offset from, or restore to, these local values.
	/// </summary>
	private Vector3 initial_position;
	private Vector3 initial_orientation;



	// // // // Methods // // // //	
	
	
	//when script starts, search all gameobjects with bone tag.
	//Standing as default animation.
    void Start ()
    {
		// Must be read before any pose runs, because HelloPose and ConfusedPose shift and tilt the
		// root relative to these values.
		initial_position = transform.localPosition;
		initial_orientation = transform.localEulerAngles;
		//set all bones gameobjects tag to Bone
		if(transform.childCount > 0){
			// Tagging has to happen before the FindGameObjectsWithTag call below, or this fox's
			// bones would not be found. If the root has no children, nothing is tagged.
			setBoneTag(transform);
		}
		// The search covers the whole scene, so any other object tagged "Bone" also ends up in
		// this array. The array is built once, and objects created later are never added to it.
		bones = GameObject.FindGameObjectsWithTag ("Bone");
		// The state is already 0 and init_pos is already true, so this mainly restates the default
		// through the usual path. ChangeAnim runs when the coroutine resumes.
		StartCoroutine(ChangeAnimation((int)Animation_states.standing, 0f)); //standing by default
        
    }

	//update animations with selected states
	void Update ()
	{
        // Each branch matches bones by exact name, so a bone that is renamed in the model simply
        // stops animating without any error.
        if(n_animation == (int)Animation_states.standing)
		{
			// euler_angle1 is assigned up front only so the variable counts as definitely
			// assigned. Every block below overwrites both vectors before using them.
			Vector3 euler_angle0, euler_angle1;
			euler_angle1 = new Vector3();
			//rotation angles
            foreach(GameObject i in bones)
			{
				// The one-shot pose runs on the first loop iteration, before that iteration's bone
				// is handled. The sine-driven rotations below then overwrite the pose's rotations
				// for the oscillating bones in the same frame. If bones is empty, the pose never
				// runs and init_pos stays true.
				if (init_pos){
					StandingPose();
					StartCoroutine(SwitchMaterial("mat_fox", 0f));
					init_pos = false;
				}
				if(i.name == "Cheek.RIGHT.center")
				{
					euler_angle0 = new Vector3(67.05f,180f, 263.2f);
					euler_angle1 = new Vector3(67.05f,180f, 273.2f);
					// Sin ranges from -1 to 1, so adding 1 and halving maps it onto the 0 to 1
					// blend factor. Vector3.Slerp blends the two angle triples as vectors, by
					// direction and length, rather than axis by axis. The midpoint of this
					// 10-degree swing in z is therefore close to, but not exactly, 268.2.
					float lerp = (Mathf.Sin (Time.time * frequency * Mathf.PI * 0.4f) + 1.0f) / 2.0f;
					i.transform.localEulerAngles = Vector3.Slerp(euler_angle0, euler_angle1, lerp);
				}
				if(i.name == "Cheek.LEFT.center")
				{
					euler_angle0 = new Vector3(67.05f,180f, 96.8f);
					euler_angle1 = new Vector3(67.05f,180f, 86.8f);
					float lerp = (Mathf.Sin (Time.time * frequency * Mathf.PI * 0.4f) + 1.0f) / 2.0f;
					i.transform.localEulerAngles = Vector3.Slerp(euler_angle0, euler_angle1, lerp);
				}
				if(i.name == "Ear.LEFT")
				{
					euler_angle0 = new Vector3(335.1f,178.6f , 139.3f);
					euler_angle1 = new Vector3(325.1f,178.6f , 139.3f);
					// Ears use a factor of 2, five times the cheeks' 0.4, so they flick about
					// every 1.43 s at the default frequency, while the cheeks take about 7.14 s.
					float lerp = (Mathf.Sin (Time.time * frequency * Mathf.PI * 2f) + 1.0f) / 2.0f;
                    i.transform.localEulerAngles = Vector3.Slerp(euler_angle0, euler_angle1, lerp);
				}
				if(i.name == "Ear.RIGHT")
				{
					euler_angle0 = new Vector3(335.1f,180f , 225f);
					euler_angle1 = new Vector3(325.1f,180f , 225f);
					float lerp = (Mathf.Sin (Time.time * frequency * Mathf.PI * 2f) + 1.0f) / 2.0f;
                    i.transform.localEulerAngles = Vector3.Slerp(euler_angle0, euler_angle1, lerp);
				}
				if(i.name == "Tail.1")
				{
					// Tail.1 swings 40 degrees in z. Tail.3 to Tail.5 swing ±15 to ±30 degrees at
					// the same 1.5 factor, so the tail segments move in phase with each other.
					euler_angle0 = new Vector3(85.3f, 213.5f, 180.4f);
					euler_angle1 = new Vector3(85.3f, 213.5f, 220.4f);
					float lerp = (Mathf.Sin (Time.time * frequency * Mathf.PI * 1.5f) + 1.0f) / 2.0f;
                    i.transform.localEulerAngles = Vector3.Slerp(euler_angle0, euler_angle1, lerp);
				}
				if(i.name == "Tail.2")
				{
					euler_angle0 = new Vector3(362.7f, 0f, 0f);
					euler_angle1 = new Vector3(335.7f, 0f, 0f);
					float lerp = (Mathf.Sin (Time.time * frequency * Mathf.PI * 3f) + 1.0f) / 2.0f;
                    i.transform.localEulerAngles = Vector3.Slerp(euler_angle0, euler_angle1, lerp);
				}
				if(i.name == "Tail.3")
				{
					euler_angle0 = new Vector3(33.4f, 0f, -15f);
					euler_angle1 = new Vector3(33.4f, 0f, 15f);
					float lerp = (Mathf.Sin (Time.time * frequency * Mathf.PI * 1.5f) + 1.0f) / 2.0f;
                    i.transform.localEulerAngles = Vector3.Slerp(euler_angle0, euler_angle1, lerp);
				}
				if(i.name == "Tail.4")
				{
					euler_angle0 = new Vector3(10.6f, 0f, -30f);
					euler_angle1 = new Vector3(10.6f, 0f, 30f);
					float lerp = (Mathf.Sin (Time.time * frequency * Mathf.PI * 1.5f) + 1.0f) / 2.0f;
                    i.transform.localEulerAngles = Vector3.Slerp(euler_angle0, euler_angle1, lerp);
				}
				if(i.name == "Tail.5")
				{
					euler_angle0 = new Vector3(19.6f, 0f, -30f);
					euler_angle1 = new Vector3(19.6f, 0f, 30f);
					float lerp = (Mathf.Sin (Time.time * frequency * Mathf.PI * 1.5f) + 1.0f) / 2.0f;
                    i.transform.localEulerAngles = Vector3.Slerp(euler_angle0, euler_angle1, lerp);
				}
				if(i.name == "Shoulder.LEFT")
				{
					// The two shoulders mirror each other: the left goes from y = 10 to 0 and the
					// right from -10 to 0, both at the same factor, so they rise and fall
					// together.
					euler_angle0 = new Vector3(52f, 10f, 270f);
					euler_angle1 = new Vector3(52f, 0f, 270f);
					float lerp = (Mathf.Sin (Time.time * frequency * Mathf.PI * 0.6f) + 1.0f) / 2.0f;
                    i.transform.localEulerAngles = Vector3.Slerp(euler_angle0, euler_angle1, lerp);
				}
				if(i.name == "Shoulder.RIGHT")
				{
					euler_angle0 = new Vector3(52f, -10f, 90f);
					euler_angle1 = new Vector3(52f, 0f, 90f);
					float lerp = (Mathf.Sin (Time.time * frequency * Mathf.PI * 0.6f) + 1.0f) / 2.0f;
                    i.transform.localEulerAngles = Vector3.Slerp(euler_angle0, euler_angle1, lerp);
				}
            }
        }
		else if(n_animation == (int)Animation_states.cheering)
		{
			// Cheering runs faster than standing: tail factors of 4 and 8, ears at 2.5, and arms
			// at 5. Tail.1 and Tail.5 also get wider swings. The shoulder and arm triples differ
			// from standing because the arms are held in a raised pose.
			Vector3 euler_angle0, euler_angle1;
			euler_angle1 = new Vector3();
			//rotation angles
            foreach(GameObject i in bones)
			{
				if (init_pos){
					CheerPose();
					// The happy material is chosen only here. Every other state that applies a
					// pose switches back to mat_fox.
					StartCoroutine(SwitchMaterial("mat_fox_happy", 0f));
					init_pos = false;
				}
				if(i.name == "Cheek.RIGHT.center")
				{
					euler_angle0 = new Vector3(67.05f,180f, 263.2f);
					euler_angle1 = new Vector3(67.05f,180f, 273.2f);
					float lerp = (Mathf.Sin (Time.time * frequency * Mathf.PI * 0.8f) + 1.0f) / 2.0f;
					i.transform.localEulerAngles = Vector3.Slerp(euler_angle0, euler_angle1, lerp);
				}
				if(i.name == "Cheek.LEFT.center")
				{
					euler_angle0 = new Vector3(67.05f,180f, 96.8f);
					euler_angle1 = new Vector3(67.05f,180f, 86.8f);
					float lerp = (Mathf.Sin (Time.time * frequency * Mathf.PI * 0.8f) + 1.0f) / 2.0f;
					i.transform.localEulerAngles = Vector3.Slerp(euler_angle0, euler_angle1, lerp);
				}
				if(i.name == "Ear.LEFT")
				{
					euler_angle0 = new Vector3(335.1f,178.6f , 139.3f);
					euler_angle1 = new Vector3(315.1f,178.6f , 139.3f);
					float lerp = (Mathf.Sin (Time.time * frequency * Mathf.PI * 2.5f) + 1.0f) / 2.0f;
                    i.transform.localEulerAngles = Vector3.Slerp(euler_angle0, euler_angle1, lerp);
				}
				if(i.name == "Ear.RIGHT")
				{
					euler_angle0 = new Vector3(335.1f,180f , 225f);
					euler_angle1 = new Vector3(315.1f,180f , 225f);
					float lerp = (Mathf.Sin (Time.time * frequency * Mathf.PI * 2.5f) + 1.0f) / 2.0f;
                    i.transform.localEulerAngles = Vector3.Slerp(euler_angle0, euler_angle1, lerp);
				}
				if(i.name == "Tail.1")
				{
					euler_angle0 = new Vector3(85.3f, 213.5f, 180.4f);
					euler_angle1 = new Vector3(85.3f, 213.5f, 230.4f);
					float lerp = (Mathf.Sin (Time.time * frequency * Mathf.PI * 4f) + 1.0f) / 2.0f;
                    i.transform.localEulerAngles = Vector3.Slerp(euler_angle0, euler_angle1, lerp);
				}
				if(i.name == "Tail.2")
				{
					euler_angle0 = new Vector3(365.7f, 0f, 0f);
					euler_angle1 = new Vector3(335.7f, 0f, 0f);
					float lerp = (Mathf.Sin (Time.time * frequency * Mathf.PI * 8f) + 1.0f) / 2.0f;
                    i.transform.localEulerAngles = Vector3.Slerp(euler_angle0, euler_angle1, lerp);
				}
				if(i.name == "Tail.3")
				{
					euler_angle0 = new Vector3(33.4f, 0f, -15f);
					euler_angle1 = new Vector3(33.4f, 0f, 15f);
					float lerp = (Mathf.Sin (Time.time * frequency * Mathf.PI * 4f) + 1.0f) / 2.0f;
                    i.transform.localEulerAngles = Vector3.Slerp(euler_angle0, euler_angle1, lerp);
				}
				if(i.name == "Tail.4")
				{
					euler_angle0 = new Vector3(10.6f, 0f, -30f);
					euler_angle1 = new Vector3(10.6f, 0f, 30f);
					float lerp = (Mathf.Sin (Time.time * frequency * Mathf.PI * 4f) + 1.0f) / 2.0f;
                    i.transform.localEulerAngles = Vector3.Slerp(euler_angle0, euler_angle1, lerp);
				}
				if(i.name == "Tail.5")
				{
					euler_angle0 = new Vector3(19.6f, 0f, -35f);
					euler_angle1 = new Vector3(19.6f, 0f, 35f);
					float lerp = (Mathf.Sin (Time.time * frequency * Mathf.PI * 4f) + 1.0f) / 2.0f;
                    i.transform.localEulerAngles = Vector3.Slerp(euler_angle0, euler_angle1, lerp);
				}
				if(i.name == "Shoulder.LEFT")
				{
					euler_angle0 = new Vector3(54.389f, 319.34f, 232.45f);
					euler_angle1 = new Vector3(55.389f, 320.34f, 233.45f);
					float lerp = (Mathf.Sin (Time.time * frequency * Mathf.PI * 0.6f) + 1.0f) / 2.0f;
                    i.transform.localEulerAngles = Vector3.Slerp(euler_angle0, euler_angle1, lerp);
				}
				if(i.name == "Shoulder.RIGHT")
				{
					euler_angle0 = new Vector3(54.389f, 40.66f, 127.55f);
					euler_angle1 = new Vector3(55.389f, 41.66f, 128.55f);
					float lerp = (Mathf.Sin (Time.time * frequency * Mathf.PI * 0.6f) + 1.0f) / 2.0f;
                    i.transform.localEulerAngles = Vector3.Slerp(euler_angle0, euler_angle1, lerp);
				}
				if(i.name == "Arm.LEFT")
				{
					euler_angle0 = new Vector3(350.33f, 259.8f, 339.63f);
					euler_angle1 = new Vector3(351.33f, 260.8f, 349.63f);
					// At the default frequency, a factor of 5 gives an arm cycle of about 0.57 s.
					float lerp = (Mathf.Sin (Time.time * frequency * Mathf.PI * 5f) + 1.0f) / 2.0f;
                    i.transform.localEulerAngles = Vector3.Slerp(euler_angle0, euler_angle1, lerp);
				}
				if(i.name == "Arm.RIGHT")
				{
					euler_angle0 = new Vector3(350.33f, 100.2f, 20.37f);
					euler_angle1 = new Vector3(351.33f, 101.2f, 30.37f);
					float lerp = (Mathf.Sin (Time.time * frequency * Mathf.PI * 5f) + 1.0f) / 2.0f;
                    i.transform.localEulerAngles = Vector3.Slerp(euler_angle0, euler_angle1, lerp);
				}
            }
        }
        
		else if(n_animation == (int)Animation_states.sayhello)
		{
			// Say-hello mirrors the cheering shoulder and arm motion on the left side only. The
			// right shoulder swings between y = 0 and 10, and no Arm.RIGHT block exists here, so
			// that arm keeps the rotation HelloPose gave it.
			Vector3 euler_angle0, euler_angle1;
			euler_angle1 = new Vector3();
			//rotation angles
            foreach(GameObject i in bones)
			{
				if (init_pos){
					HelloPose();
					StartCoroutine(SwitchMaterial("mat_fox", 0f));
					init_pos = false;
				}
				if(i.name == "Cheek.RIGHT.center")
				{
					euler_angle0 = new Vector3(67.05f,180f, 263.2f);
					euler_angle1 = new Vector3(67.05f,180f, 273.2f);
					float lerp = (Mathf.Sin (Time.time * frequency * Mathf.PI * 0.4f) + 1.0f) / 2.0f;
					i.transform.localEulerAngles = Vector3.Slerp(euler_angle0, euler_angle1, lerp);
				}
				if(i.name == "Cheek.LEFT.center")
				{
					euler_angle0 = new Vector3(67.05f,180f, 96.8f);
					euler_angle1 = new Vector3(67.05f,180f, 86.8f);
					float lerp = (Mathf.Sin (Time.time * frequency * Mathf.PI * 0.4f) + 1.0f) / 2.0f;
					i.transform.localEulerAngles = Vector3.Slerp(euler_angle0, euler_angle1, lerp);
				}
				if(i.name == "Ear.LEFT")
				{
					euler_angle0 = new Vector3(335.1f,178.6f , 139.3f);
					euler_angle1 = new Vector3(325.1f,178.6f , 139.3f);
					// The left ear uses factor 4 while the right ear uses 1, so in this state the
					// ears move at different speeds.
					float lerp = (Mathf.Sin (Time.time * frequency * Mathf.PI * 4f) + 1.0f) / 2.0f;
                    i.transform.localEulerAngles = Vector3.Slerp(euler_angle0, euler_angle1, lerp);
				}
				if(i.name == "Ear.RIGHT")
				{
					euler_angle0 = new Vector3(335.1f,180f , 225f);
					euler_angle1 = new Vector3(325.1f,180f , 225f);
					float lerp = (Mathf.Sin (Time.time * frequency * Mathf.PI * 1f) + 1.0f) / 2.0f;
                    i.transform.localEulerAngles = Vector3.Slerp(euler_angle0, euler_angle1, lerp);
				}
				if(i.name == "Tail.1")
				{
					euler_angle0 = new Vector3(85.3f, 213.5f, 180.4f);
					euler_angle1 = new Vector3(85.3f, 213.5f, 220.4f);
					float lerp = (Mathf.Sin (Time.time * frequency * Mathf.PI * 1.5f) + 1.0f) / 2.0f;
                    i.transform.localEulerAngles = Vector3.Slerp(euler_angle0, euler_angle1, lerp);
				}
				if(i.name == "Tail.2")
				{
					euler_angle0 = new Vector3(362.7f, 0f, 0f);
					euler_angle1 = new Vector3(335.7f, 0f, 0f);
					float lerp = (Mathf.Sin (Time.time * frequency * Mathf.PI * 3f) + 1.0f) / 2.0f;
                    i.transform.localEulerAngles = Vector3.Slerp(euler_angle0, euler_angle1, lerp);
				}
				if(i.name == "Tail.3")
				{
					euler_angle0 = new Vector3(33.4f, 0f, -15f);
					euler_angle1 = new Vector3(33.4f, 0f, 15f);
					float lerp = (Mathf.Sin (Time.time * frequency * Mathf.PI * 1.5f) + 1.0f) / 2.0f;
                    i.transform.localEulerAngles = Vector3.Slerp(euler_angle0, euler_angle1, lerp);
				}
				if(i.name == "Tail.4")
				{
					euler_angle0 = new Vector3(10.6f, 0f, -30f);
					euler_angle1 = new Vector3(10.6f, 0f, 30f);
					float lerp = (Mathf.Sin (Time.time * frequency * Mathf.PI * 1.5f) + 1.0f) / 2.0f;
                    i.transform.localEulerAngles = Vector3.Slerp(euler_angle0, euler_angle1, lerp);
				}
				if(i.name == "Tail.5")
				{
					euler_angle0 = new Vector3(19.6f, 0f, -30f);
					euler_angle1 = new Vector3(19.6f, 0f, 30f);
					float lerp = (Mathf.Sin (Time.time * frequency * Mathf.PI * 1.5f) + 1.0f) / 2.0f;
                    i.transform.localEulerAngles = Vector3.Slerp(euler_angle0, euler_angle1, lerp);
				}
				if(i.name == "Shoulder.LEFT")
				{
					euler_angle0 = new Vector3(54.389f, 319.34f, 232.45f);
					euler_angle1 = new Vector3(55.389f, 320.34f, 233.45f);
					float lerp = (Mathf.Sin (Time.time * frequency * Mathf.PI * 0.6f) + 1.0f) / 2.0f;
                    i.transform.localEulerAngles = Vector3.Slerp(euler_angle0, euler_angle1, lerp);
				}
				if(i.name == "Shoulder.RIGHT")
				{
					euler_angle0 = new Vector3(52f, 0f, 90f);
					euler_angle1 = new Vector3(52f, 10f, 90f);
					float lerp = (Mathf.Sin (Time.time * frequency * Mathf.PI * 0.6f) + 1.0f) / 2.0f;
                    i.transform.localEulerAngles = Vector3.Slerp(euler_angle0, euler_angle1, lerp);
				}
				if(i.name == "Arm.LEFT")
				{
					euler_angle0 = new Vector3(350.33f, 259.8f, 339.63f);
					euler_angle1 = new Vector3(351.33f, 260.8f, 349.63f);
					float lerp = (Mathf.Sin (Time.time * frequency * Mathf.PI * 5f) + 1.0f) / 2.0f;
                    i.transform.localEulerAngles = Vector3.Slerp(euler_angle0, euler_angle1, lerp);
				}
            }
        }
		else if(n_animation == (int)Animation_states.confused)
		{
			// Confused reuses the standing triples but slows most rates. The right ear and the
			// tail run at 0.8 to 1.6, and the left ear stays at 2.
			Vector3 euler_angle0, euler_angle1;
			euler_angle1 = new Vector3();
			//rotation angles
            foreach(GameObject i in bones)
			{
				if (init_pos){
					ConfusedPose();
					StartCoroutine(SwitchMaterial("mat_fox", 0f));
					init_pos = false;
				}
				if(i.name == "Cheek.RIGHT.center")
				{
					euler_angle0 = new Vector3(67.05f,180f, 263.2f);
					euler_angle1 = new Vector3(67.05f,180f, 273.2f);
					float lerp = (Mathf.Sin (Time.time * frequency * Mathf.PI * 0.4f) + 1.0f) / 2.0f;
					i.transform.localEulerAngles = Vector3.Slerp(euler_angle0, euler_angle1, lerp);
				}
				if(i.name == "Cheek.LEFT.center")
				{
					euler_angle0 = new Vector3(67.05f,180f, 96.8f);
					euler_angle1 = new Vector3(67.05f,180f, 86.8f);
					float lerp = (Mathf.Sin (Time.time * frequency * Mathf.PI * 0.4f) + 1.0f) / 2.0f;
					i.transform.localEulerAngles = Vector3.Slerp(euler_angle0, euler_angle1, lerp);
				}
				if(i.name == "Ear.LEFT")
				{
					euler_angle0 = new Vector3(335.1f,178.6f , 139.3f);
					euler_angle1 = new Vector3(325.1f,178.6f , 139.3f);
					float lerp = (Mathf.Sin (Time.time * frequency * Mathf.PI * 2f) + 1.0f) / 2.0f;
                    i.transform.localEulerAngles = Vector3.Slerp(euler_angle0, euler_angle1, lerp);
				}
				if(i.name == "Ear.RIGHT")
				{
					euler_angle0 = new Vector3(335.1f,180f , 225f);
					euler_angle1 = new Vector3(325.1f,180f , 225f);
					float lerp = (Mathf.Sin (Time.time * frequency * Mathf.PI * 0.8f) + 1.0f) / 2.0f;
                    i.transform.localEulerAngles = Vector3.Slerp(euler_angle0, euler_angle1, lerp);
				}
				if(i.name == "Tail.1")
				{
					euler_angle0 = new Vector3(85.3f, 213.5f, 180.4f);
					euler_angle1 = new Vector3(85.3f, 213.5f, 220.4f);
					float lerp = (Mathf.Sin (Time.time * frequency * Mathf.PI * 0.8f) + 1.0f) / 2.0f;
                    i.transform.localEulerAngles = Vector3.Slerp(euler_angle0, euler_angle1, lerp);
				}
				if(i.name == "Tail.2")
				{
					euler_angle0 = new Vector3(362.7f, 0f, 0f);
					euler_angle1 = new Vector3(335.7f, 0f, 0f);
					float lerp = (Mathf.Sin (Time.time * frequency * Mathf.PI * 1.6f) + 1.0f) / 2.0f;
                    i.transform.localEulerAngles = Vector3.Slerp(euler_angle0, euler_angle1, lerp);
				}
				if(i.name == "Tail.3")
				{
					euler_angle0 = new Vector3(33.4f, 0f, -15f);
					euler_angle1 = new Vector3(33.4f, 0f, 15f);
					float lerp = (Mathf.Sin (Time.time * frequency * Mathf.PI * 0.8f) + 1.0f) / 2.0f;
                    i.transform.localEulerAngles = Vector3.Slerp(euler_angle0, euler_angle1, lerp);
				}
				if(i.name == "Tail.4")
				{
					euler_angle0 = new Vector3(10.6f, 0f, -30f);
					euler_angle1 = new Vector3(10.6f, 0f, 30f);
					float lerp = (Mathf.Sin (Time.time * frequency * Mathf.PI * 0.8f) + 1.0f) / 2.0f;
                    i.transform.localEulerAngles = Vector3.Slerp(euler_angle0, euler_angle1, lerp);
				}
				if(i.name == "Tail.5")
				{
					euler_angle0 = new Vector3(19.6f, 0f, -30f);
					euler_angle1 = new Vector3(19.6f, 0f, 30f);
					float lerp = (Mathf.Sin (Time.time * frequency * Mathf.PI * 0.8f) + 1.0f) / 2.0f;
                    i.transform.localEulerAngles = Vector3.Slerp(euler_angle0, euler_angle1, lerp);
				}
				if(i.name == "Shoulder.LEFT")
				{
					euler_angle0 = new Vector3(52f, 10f, 270f);
					euler_angle1 = new Vector3(52f, 0f, 270f);
					float lerp = (Mathf.Sin (Time.time * frequency * Mathf.PI * 0.6f) + 1.0f) / 2.0f;
                    i.transform.localEulerAngles = Vector3.Slerp(euler_angle0, euler_angle1, lerp);
				}
				if(i.name == "Shoulder.RIGHT")
				{
					euler_angle0 = new Vector3(52f, -10f, 90f);
					euler_angle1 = new Vector3(52f, 0f, 90f);
					float lerp = (Mathf.Sin (Time.time * frequency * Mathf.PI * 0.6f) + 1.0f) / 2.0f;
                    i.transform.localEulerAngles = Vector3.Slerp(euler_angle0, euler_angle1, lerp);
				}
            }
        }
		else if(n_animation == (int)Animation_states.touched)
		{
			// This state has no one-shot pose. TouchedAnimation moves the body and root, and the
			// arm oscillation below runs alongside it until that coroutine switches the state to
			// standing.
			if (!is_touched){
				is_touched = true;
				StartCoroutine(TouchedAnimation());
			}

			Vector3 euler_angle0, euler_angle1;
			euler_angle1 = new Vector3();
			foreach(GameObject i in bones)
			{
				if(i.name == "Shoulder.LEFT")
				{
					euler_angle0 = new Vector3(54.389f, 319.34f, 232.45f);
					euler_angle1 = new Vector3(55.389f, 320.34f, 233.45f);
					float lerp = (Mathf.Sin (Time.time * frequency * Mathf.PI * 0.6f) + 1.0f) / 2.0f;
                    i.transform.localEulerAngles = Vector3.Slerp(euler_angle0, euler_angle1, lerp);
				}
				if(i.name == "Shoulder.RIGHT")
				{
					euler_angle0 = new Vector3(54.389f, 40.66f, 127.55f);
					euler_angle1 = new Vector3(55.389f, 41.66f, 128.55f);
					float lerp = (Mathf.Sin (Time.time * frequency * Mathf.PI * 0.6f) + 1.0f) / 2.0f;
                    i.transform.localEulerAngles = Vector3.Slerp(euler_angle0, euler_angle1, lerp);
				}
				if(i.name == "Arm.LEFT")
				{
					euler_angle0 = new Vector3(350.33f, 259.8f, 20f);
					euler_angle1 = new Vector3(351.33f, 260.8f, 30f);  //10 degree amplitude
					// A factor of 10 gives a cycle of about 0.29 s at the default frequency. The
					// left and right arms swing in opposite z directions.
					float lerp = (Mathf.Sin (Time.time * frequency * Mathf.PI * 10f ) + 1.0f) / 2.0f;
                    i.transform.localEulerAngles = Vector3.Slerp(euler_angle0, euler_angle1, lerp);
				}
				if(i.name == "Arm.RIGHT")
				{
					euler_angle0 = new Vector3(350.33f, 100.2f, 339.63f);
					euler_angle1 = new Vector3(351.33f, 101.2f, 329.63f);
					float lerp = (Mathf.Sin (Time.time * frequency * Mathf.PI * 10f ) + 1.0f) / 2.0f;
                    i.transform.localEulerAngles = Vector3.Slerp(euler_angle0, euler_angle1, lerp);
				}
			}
		}
    }
	
	/// <summary>
	/// Walks the hierarchy depth first and tags each descendant, but never the transform passed in
	/// at the top. The "Bone" tag must exist in the project's tag list for the assignment to
	/// succeed.
	/// </summary>
	private void setBoneTag(Transform t){
        foreach (Transform child in t){
            child.gameObject.tag = "Bone";
			if(child.childCount > 0){
				setBoneTag(child);
			}
        }
	}
	
	/// <summary>
	/// After an optional delay, loads the named material from Resources/Materials, makes a new
	/// Material from it, and assigns it to the first Renderer found on this object or its children.
	/// If no Renderer is found, nothing changes.
	/// </summary>
	public IEnumerator SwitchMaterial(string s, float time) {
		yield return new WaitForSeconds(time); //Works
		Material mat = new Material(Resources.Load<Material>("Materials/"+s));
		if(mat){
        	Renderer rend = GetComponentInChildren<Renderer>();
			if(rend){
				rend.material = mat;
			}
		}
	}
	/// <summary>
	/// Delayed form of ChangeAnim, for callers that start it as a coroutine. A time of 0 switches
	/// at the coroutine's first resume.
	/// </summary>
	public IEnumerator ChangeAnimation(int n, float time) {
		yield return new WaitForSeconds(time); //Works
		ChangeAnim(n);
	}

	public void ChangeAnim(int n){ //can be used to change animation
        // A rejected value leaves both n_animation and init_pos untouched. Choosing the current
        // state again still raises init_pos, so its pose and material are reapplied on the next
        // frame.
        if (n >= 0 && n <= (int)Animation_states.touched){
            n_animation = n;
            init_pos = true;
        }
		// else it remains the same
    }
	/// <summary>
	/// Restores the root to its starting orientation and puts shoulders, arms, tail, face and upper
	/// body into fixed local transforms. Update's standing branch then oscillates many of these
	/// bones from the next loop step on.
	/// </summary>
	private void StandingPose()
	{
		DestroyEyebrows();
		// Only x is compared. A root that differs from its start only in y or z keeps its current
		// position.
		if (transform.localPosition.x != initial_position.x)
		transform.localPosition = initial_position;
		transform.localEulerAngles = initial_orientation;
		
		foreach(GameObject i in bones)
		{
			if(i.name == "Shoulder.LEFT")
			{
				i.transform.localRotation = Quaternion.Euler(51.99f, 10f, 270f);
				i.transform.localPosition = new Vector3(0f, 0.02f, 0f);
			}
			if(i.name == "Shoulder.RIGHT")
			{
				i.transform.localRotation = Quaternion.Euler(51.99f, -10f, 90f);
				i.transform.localPosition = new Vector3(0f, 0.02f, 0f);
			}
			if(i.name == "Arm.LEFT" || i.name == "Arm.RIGHT")
			{
				i.transform.localRotation = Quaternion.Euler(300f, 0f, 0f);
				i.transform.localPosition = new Vector3(0f, 0.012f, 0f);
			}
			if(i.name == "Tail.1")
			{
				i.transform.localRotation = Quaternion.Euler(94.7f, 33.54f, 350.4f);
			}
			if(i.name == "Tail.2"){
                i.transform.localRotation = Quaternion.Euler(357.68f, 0f, 0f);
			}
			if(i.name == "Tail.3"){
                i.transform.localRotation = Quaternion.Euler(33.41f, 0f, 0f);
			}
			if(i.name == "Tail.4"){
                i.transform.localRotation = Quaternion.Euler(10.6f, 0f, 0f);
			}
			if(i.name == "Tail.5"){
                i.transform.localRotation = Quaternion.Euler(19.6f, 0f, 0f);
			}
			if(i.name == "Tail.5_end"){
                i.transform.localRotation = Quaternion.Euler(278.31f, 0f, 0f);
			}
			if(i.name == "Face.DOWN")
			{
				i.transform.localPosition = new Vector3(0f, 0.032f, 0f);
			}
			if(i.name == "Body.UP")
			{
				i.transform.localEulerAngles = new Vector3(324.39f, 0f, 0f);
				i.transform.localPosition = new Vector3(0f, 0.02f, 0f);
			}
		}

	}
	/// <summary>
	/// Sets only positions, apart from Body.UP's angles. The shoulders, arms and tail get their
	/// rotations every frame from Update's cheering branch, and Tail.5_end keeps whatever rotation
	/// it last had.
	/// </summary>
	private void CheerPose()
	{
		DestroyEyebrows();
		if (transform.localPosition.x != initial_position.x)
		transform.localPosition = initial_position;
		transform.localEulerAngles = initial_orientation;
		
		foreach(GameObject i in bones)
		{
			if(i.name == "Shoulder.LEFT")
			{
				i.transform.localPosition = new Vector3(0f, 0.02f, 0f);
			}
			if(i.name == "Shoulder.RIGHT")
			{
				i.transform.localPosition = new Vector3(0f, 0.02f, 0f);
			}
			if(i.name == "Arm.LEFT")
			{
				i.transform.localPosition = new Vector3(0f, 0.03f, 0f);
			}
			if(i.name == "Arm.RIGHT")
			{
				i.transform.localPosition = new Vector3(0f, 0.03f, 0f);
			}
			if(i.name == "Face.DOWN")
			{
				i.transform.localPosition = new Vector3(0f, 0.032f, 0f);
			}
			if(i.name == "Body.UP")
			{
				i.transform.localEulerAngles = new Vector3(324.39f, 0f, 0f);
				i.transform.localPosition = new Vector3(0f, 0.02f, 0f);
			}
		}

	}
	/// <summary>
	/// Tilts the root 20 degrees in z from its starting orientation, matches that tilt on Body.UP,
	/// and sets fixed bone transforms. At the end it moves the root 0.32 along x and down 0.05
	/// along y from the starting position.
	/// </summary>
	private void HelloPose()
	{
		DestroyEyebrows();
		// This is an exact float comparison against the start angle plus 20. When it does not
		// match, the whole orientation is rebuilt from initial_orientation, which resets x and y
		// as well.
		if (transform.localEulerAngles.z != initial_orientation.z + 20)
		transform.localEulerAngles = new Vector3(initial_orientation.x, initial_orientation.y, initial_orientation.z+20);
		
		foreach(GameObject i in bones)
		{
			if(i.name == "Shoulder.LEFT")
			{
				i.transform.localRotation = Quaternion.Euler(51.99f, 10f, 270f);
				i.transform.localPosition = new Vector3(0f, 0.02f, 0f);
			}
			if(i.name == "Shoulder.RIGHT")
			{
				i.transform.localRotation = Quaternion.Euler(51.99f, -20f, 90f);
				i.transform.localPosition = new Vector3(0f, 0.02f, 0f);
			}
			if(i.name == "Arm.LEFT")
			{
				i.transform.localRotation = Quaternion.Euler(300f, 0f, 0f);
				i.transform.localPosition = new Vector3(0f, 0.03f, 0f);
			}
			if(i.name == "Arm.RIGHT")
			{
				i.transform.localRotation = Quaternion.Euler(300f, 0f, 0f);
				i.transform.localPosition = new Vector3(0f, 0.012f, 0f);
			}
			if(i.name == "Tail.1")
			{
				i.transform.localRotation = Quaternion.Euler(94.7f, 33.54f, 350.4f);
			}
			if(i.name == "Tail.2"){
                i.transform.localRotation = Quaternion.Euler(357.68f, 0f, 0f);
			}
			if(i.name == "Tail.3"){
                i.transform.localRotation = Quaternion.Euler(33.41f, 0f, 0f);
			}
			if(i.name == "Tail.4"){
                i.transform.localRotation = Quaternion.Euler(10.6f, 0f, 0f);
			}
			if(i.name == "Tail.5"){
                i.transform.localRotation = Quaternion.Euler(19.6f, 0f, 0f);
			}
			if(i.name == "Tail.5_end"){
                i.transform.localRotation = Quaternion.Euler(278.31f, 0f, 0f);
			}
			if(i.name == "Face.DOWN")
			{
				i.transform.localPosition = new Vector3(0f, 0.032f, 0f);
			}
			if(i.name == "Body.UP")
			{
				i.transform.localEulerAngles = new Vector3(324.39f, 0f, 20f);
				i.transform.localPosition = new Vector3(0f, 0.02f, 0f);
			}
		}
		// The shift is computed from the stored start position rather than the current one, so
		// calling this again does not accumulate further offsets.
		transform.localPosition = new Vector3(initial_position.x + 0.32f, initial_position.y - 0.05f, initial_position.z);
	}
	/// <summary>
	/// Same tilted body as HelloPose, but with different arm angles and 3D eyebrows added. The root
	/// offset depends on the fox's scale.
	/// </summary>
	private void ConfusedPose()
	{
		// Every pose calls DestroyEyebrows, this one before it creates a new pair, so only one pair
		// exists and only while the fox is in the confused state.
		DestroyEyebrows();
		CreateEyebrows();
		if (transform.localEulerAngles.z != initial_orientation.z + 20)
		transform.localEulerAngles = new Vector3(initial_orientation.x, initial_orientation.y, initial_orientation.z+20);
		
		foreach(GameObject i in bones)
		{
			if(i.name == "Shoulder.LEFT")
			{
				i.transform.localRotation = Quaternion.Euler(51.99f, 10f, 270f);
				i.transform.localPosition = new Vector3(0f, 0.02f, 0f);
			}
			if(i.name == "Shoulder.RIGHT")
			{
				i.transform.localRotation = Quaternion.Euler(51.99f, -20f, 90f);
				i.transform.localPosition = new Vector3(0f, 0.02f, 0f);
			}
			if(i.name == "Arm.LEFT")
			{
				i.transform.localRotation = Quaternion.Euler(280f, 0f, 0f);
				i.transform.localPosition = new Vector3(0f, 0.012f, 0f);
			}
			if(i.name == "Arm.RIGHT")
			{
				i.transform.localRotation = Quaternion.Euler(310f, 0f, 0f);
				i.transform.localPosition = new Vector3(0f, 0.012f, 0f);
			}
			if(i.name == "Tail.1")
			{
				i.transform.localRotation = Quaternion.Euler(94.7f, 33.54f, 350.4f);
			}
			if(i.name == "Tail.2"){
                i.transform.localRotation = Quaternion.Euler(357.68f, 0f, 0f);
			}
			if(i.name == "Tail.3"){
                i.transform.localRotation = Quaternion.Euler(33.41f, 0f, 0f);
			}
			if(i.name == "Tail.4"){
                i.transform.localRotation = Quaternion.Euler(10.6f, 0f, 0f);
			}
			if(i.name == "Tail.5"){
                i.transform.localRotation = Quaternion.Euler(19.6f, 0f, 0f);
			}
			if(i.name == "Tail.5_end"){
                i.transform.localRotation = Quaternion.Euler(278.31f, 0f, 0f);
			}
			if(i.name == "Face.DOWN")
			{
				i.transform.localPosition = new Vector3(0f, 0.032f, 0f);
			}
			if(i.name == "Body.UP")
			{
				i.transform.localEulerAngles = new Vector3(324.39f, 0f, 20f);
				i.transform.localPosition = new Vector3(0f, 0.02f, 0f);
			}
		}

		// When the root scale is 0.01 on every axis, only a 0.02 shift in x is applied. At any
		// other scale, the same 0.32 / -0.05 shift as HelloPose is used.
		if (transform.localScale == new Vector3(0.01f, 0.01f, 0.01f))
		transform.localPosition = new Vector3(initial_position.x + 0.02f, initial_position.y, initial_position.z);
		else
		transform.localPosition = new Vector3(initial_position.x + 0.32f, initial_position.y - 0.05f, initial_position.z);
	}

	//Create confused eyebrows
	void CreateEyebrows(){
		// Both eyebrows share this one material instance.
		Material eye_mat = new Material(Resources.Load<Material>("Materials/mat_fox_details"));
		// The cubes are parented to the fox before their local values are set, so the positions,
		// angles and this scale are all relative to the fox's root transform.
		Vector3 eyebrowScale = new Vector3(1.268206f,0.5187556f,0.2211917f);
		// Eyebrow right
		GameObject eyebrow_right = GameObject.CreatePrimitive(PrimitiveType.Cube);
		eyebrow_right.transform.parent = transform;
		eyebrow_right.name = "eyebrow1";
		// The two cubes mirror each other: x position, y angle and z angle flip sign between right
		// and left.
		eyebrow_right.transform.localPosition = new Vector3(1.18f, -0.63f, 1.21f);
		eyebrow_right.transform.localEulerAngles = new Vector3(-19.99f, 26.17f, -41.31f);
		eyebrow_right.transform.localScale = eyebrowScale;
		eyebrow_right.GetComponent<Renderer>().material = eye_mat;

		// Eyebrow left
		GameObject eyebrow_left = GameObject.CreatePrimitive(PrimitiveType.Cube);
		eyebrow_left.transform.parent = transform;
		eyebrow_left.name = "eyebrow2";
		eyebrow_left.transform.localPosition = new Vector3(-1.18f, -0.63f, 1.21f);
		eyebrow_left.transform.localEulerAngles = new Vector3(-19.99f, -26.17f, 41.31f);
		eyebrow_left.transform.localScale = eyebrowScale;
		eyebrow_left.GetComponent<Renderer>().material = eye_mat;
	}
	void DestroyEyebrows(){
		//Destroy 3D eyebrows
		Destroy(GameObject.Find("eyebrow1"));
		Destroy(GameObject.Find("eyebrow2"));
	}
	
	/// <summary>
	/// Runs for one second. The body bend and root tilt rise and fall once, while the root's local
	/// position is shifted and returned when the scale allows. When it finishes, the coroutine
	/// clears is_touched and selects standing, whatever state was set in the meantime.
	/// </summary>
	IEnumerator TouchedAnimation(){
		Debug.Log("Touched!");
		Quaternion bodyrot = new Quaternion();		
		
		Quaternion initial_bodyor = new Quaternion();
		foreach(GameObject i in bones){
			if(i.name == "Body.UP")
			{
				// Records Body.UP's current rotation as the start, then lowers the copy's raw x
				// component by 0.2 to make the target. This is a component edit, not an angle. If
				// no bone is named Body.UP, both stay default quaternions.
				initial_bodyor = bodyrot = i.transform.localRotation;
				bodyrot.x -= 0.2f;
			}
		}

		// The root target is built the same way, by raising the raw z component by 0.2.
		// Quaternion.Lerp normalizes its result, so the blended values are valid rotations.
		Quaternion initial_foxor = transform.localRotation;
		Quaternion foxrot = initial_foxor;
		foxrot.z += 0.2f;

		Vector3 initial_foxpos = transform.localPosition;
		Vector3 foxpos = initial_foxpos;
		// The position target moves 0.32 along local z and 0.005 along y.
		foxpos.z += 0.32f;
		foxpos.y += 0.005f;

		
		float startTime = Time.time;
		float endTime = startTime + 1f;

		// Progress runs from 0 to 2 over the second. Folding it at 1 makes it rise to 1 at 0.5 s
		// and fall back to 0 at 1 s, so the motion goes out and returns.
		while (Time.time < endTime)
		{
			float progress = (Time.time - startTime) / 0.5f;
			if(progress >= 1.0f)
				progress = 2.0f - progress;

			// Eases the folded progress p into 0 to 1. At p = 0 this is 0.5cos(π) + 0.5 = 0, and
			// at p = 1 it is 0.5cos(2π) + 0.5 = 1. At 0.25 s, p = 0.5, so p^1.3 ≈ 0.406 and smooth
			// ≈ 0.5cos(1.406π) + 0.5 ≈ 0.354. The same value occurs at 0.75 s.
			float smooth = .5f * Mathf.Cos(Mathf.PI * (Mathf.Pow(progress, 1.3f) + 1.0f)) + 0.5f;

			foreach(GameObject i in bones){
				if(i.name == "Body.UP")
				{
					i.transform.localRotation = Quaternion.Lerp(initial_bodyor, bodyrot, smooth);
				}
			}

			transform.localRotation = Quaternion.Lerp(initial_foxor, foxrot, smooth);
			// Position is only animated when every scale axis exceeds 0.1, so a fox at scale 0.01
			// only tilts.
			if (transform.localScale.x > 0.1 && transform.localScale.y > 0.1 && transform.localScale.z > 0.1)
				transform.localPosition = Vector3.Lerp(initial_foxpos, foxpos, smooth);

			// Yielding null resumes on the next frame, so the loop is paced by frame rate rather
			// than by a fixed step. The last frame before endTime usually leaves smooth slightly
			// above 0.
			yield return null;
		}
		
		// Clearing the guard before switching lets a later return to the touched state start this
		// coroutine again. The standing pose applied next frame resets the root orientation and
		// Body.UP.
		is_touched = false;
		ChangeAnim((int)Animation_states.standing);
		yield return null;
	}

 }
