/*
 * Builds a scripted camera sequence for a creature's skill motion and turns automatic follow
 * targeting back on once the base finish check passes. SetBasicStartMotionCamera runs the base
 * setup first. Unless the creature is giant, it then picks hard-coded zoom and move steps by the
 * creature's CharNo, appends them to the inherited CameraZoomList and CameraMoveList, and calls
 * StartCameraAction. Move targets are offsets from the creature's local position, and their
 * horizontal offsets are multiplied by the inherited faceValue. CheckAllActionFinish returns the
 * base result unchanged; when that result is true, it first resets zoom to Default and points the
 * auto-target camera at the front creature chosen by the battle scene control.
 */
using UnityEngine;

public class SkillCameraAction : BasicCameraAction
{
    /// <summary>
    /// The base setup runs before the giant check, so giant creatures still get it; isFinishCall is
    /// only forwarded to the base.
    /// </summary>
    public override void SetBasicStartMotionCamera(CreatureBasic targetCreature, bool isFinishCall = true)
    {
        base.SetBasicStartMotionCamera(targetCreature, isFinishCall);

        // Giant creatures return here after the base call, so they add nothing to the zoom or move
        // lists and StartCameraAction is not called for them.
        if (targetCreature != null && targetCreature.isGiantCreature)
            return;

        // Vector3 is a struct, so this is a copy taken now; every move target below is fixed
        // relative to where the creature stands at this moment, even if it moves later.
        Vector3 creaturePos = targetCreature.creatureTransform.localPosition;
        // The inherited cameraTransform is pointed at the follow camera's cached transform before
        // any steps are queued.
        cameraTransform = followCamera.cachedTransform;
        // The creature's skeleton animation joins the inherited TimeScaleRateSkeletons list on
        // every non-giant call.
        TimeScaleRateSkeletons.Add(targetCreature.skeletonAnimation);

        // Each case hard-codes its steps for one or more CharNo values, and unmatched numbers fall
        // to default. In C#, locals declared in any case share the whole switch block's scope, so
        // each case's timing variables need names unique across the switch, hence the suffixes. In
        // every step, the second and third constructor arguments are the values named
        // cameraActionTime and zoomActionTime.
        switch (targetCreature.ability.mInfo.CharNo)
        {
            case 4://전사
                // Three zoom/move pairs, each pair sharing its timing: zoom goes 1.0, then 0.9,
                // then 1.3, while the x offset grows to 100, 200 and 450 times faceValue. With
                // faceValue -1, the last target is creaturePos + (-450, 300, 0).
                float cameraActionTime = 0.3f;
                float zoomActionTime = 0.7f;
                CameraZoomList.Add(new CameraZoomData(1.0f, cameraActionTime, zoomActionTime, CameraZoomType.zoomTo, CameraEaseType.easeOut));
                CameraMoveList.Add(new CameraMoveData(creaturePos + new Vector3(100 * faceValue, 150, 0), cameraActionTime, zoomActionTime, CameraMoveType.moveTo, CameraEaseType.easeOut));
                
                
                float cameraActionTime2 = 0.3f;
                float zoomActionTime2 = 0.2f;
                CameraZoomList.Add(new CameraZoomData(0.9f, cameraActionTime2, zoomActionTime2, CameraZoomType.zoomTo, CameraEaseType.easeOut));
                CameraMoveList.Add(new CameraMoveData(creaturePos + new Vector3(200 * faceValue, 350, 0), cameraActionTime2, zoomActionTime2, CameraMoveType.moveTo, CameraEaseType.easeOut));
                
                
                float cameraActionTime3 = 0.7f;
                float zoomActionTime3 = 0.2f;
                CameraZoomList.Add(new CameraZoomData(1.3f, cameraActionTime3, zoomActionTime3, CameraZoomType.zoomTo, CameraEaseType.easeOut));
                CameraMoveList.Add(new CameraMoveData(creaturePos + new Vector3(450 * faceValue, 300, 0), cameraActionTime3, zoomActionTime3, CameraMoveType.moveTo, CameraEaseType.easeOut));
                break;

            case 5://마법사
                // Two pairs. The first uses easeInOut with 0.8 and 1; the second uses easeOut with
                // 0.8 and 0.2 and ends at zoom 1.3, 600 units along the facing side.
                float cameraActionTime4 = 0.8f;
                float zoomActionTime4 = 1f;
                CameraZoomList.Add(new CameraZoomData(1.0f, cameraActionTime4, zoomActionTime4, CameraZoomType.zoomTo, CameraEaseType.easeInOut));
                CameraMoveList.Add(new CameraMoveData(creaturePos + new Vector3(200 * faceValue, 200, 0), cameraActionTime4, zoomActionTime4, CameraMoveType.moveTo, CameraEaseType.easeInOut));

                float cameraActionTime5 = 0.8f;
                float zoomActionTime5 = 0.2f;
                CameraZoomList.Add(new CameraZoomData(1.3f, cameraActionTime5, zoomActionTime5, CameraZoomType.zoomTo, CameraEaseType.easeOut));
                CameraMoveList.Add(new CameraMoveData(creaturePos + new Vector3(600 * faceValue, 200, 0), cameraActionTime5, zoomActionTime5, CameraMoveType.moveTo, CameraEaseType.easeOut));
                break;

            case 6://힐러
                // One move and two zooms. Here the move is appended before the first zoom, and the
                // second zoom uses the literal timings 1 and 0.5 rather than the locals, a step
                // that recurs in several other cases.
                float cameraActionTime6 = 0.5f;
                float zoomActionTime6 = 0.5f;
                CameraMoveList.Add(new CameraMoveData(creaturePos + new Vector3(450 * faceValue, 200, 0), cameraActionTime6, zoomActionTime6, CameraMoveType.moveTo, CameraEaseType.easeOut));
                CameraZoomList.Add(new CameraZoomData(1.2f, cameraActionTime6, zoomActionTime6, CameraZoomType.zoomTo, CameraEaseType.easeOut));
                CameraZoomList.Add(new CameraZoomData(1.3f, 1f, 0.5f, CameraZoomType.zoomTo, CameraEaseType.easeInOut));
                break;

            case 11://어택커
                // All three move targets keep x at 0, so faceValue plays no part. The timings
                // derive from the locals: step two uses 0.5 * 0.5 = 0.25 and 0.5; step three uses
                // 0.3 + 0.5 * 1.5 = 1.05 and 0.5 * 0.5 = 0.25. Meanwhile zoom climbs 1.1, 1.3,
                // 1.7.
                float actionTime = 0.5f;
                float zoomTime = 0.5f;
                // The first move and zoom pass 0 as the second argument instead of actionTime.
                CameraMoveList.Add(new CameraMoveData(creaturePos + new Vector3(0, 150, 0), 0f, zoomTime, CameraMoveType.moveTo, CameraEaseType.easeOut));
                CameraZoomList.Add(new CameraZoomData(1.1f, 0.0f, zoomTime, CameraZoomType.zoomTo, CameraEaseType.easeInOut));

                CameraMoveList.Add(new CameraMoveData(creaturePos + new Vector3(0, 350, 0), actionTime * 0.5f, zoomTime, CameraMoveType.moveTo, CameraEaseType.easeInOut));
                CameraZoomList.Add(new CameraZoomData(1.3f, actionTime * 0.5f, zoomTime, CameraZoomType.zoomTo, CameraEaseType.easeInOut));

                CameraMoveList.Add(new CameraMoveData(creaturePos + new Vector3(0, 400, 0), 0.3f + (actionTime * 1.5f), zoomTime * 0.5f, CameraMoveType.moveTo, CameraEaseType.easeInOut));
                CameraZoomList.Add(new CameraZoomData(1.7f, 0.3f + (actionTime * 1.5f), zoomTime * 0.5f, CameraZoomType.zoomTo, CameraEaseType.easeInOut));
                break;

            case 12://아처
                // The second move doubles cameraActionTime12 to 1.0 and pushes the target from 200
                // to 600 units along the facing side; the second zoom uses the literals 1 and 0.5.
                float cameraActionTime12 = 0.5f;
                float zoomActionTime12 = 0.5f;
                CameraMoveList.Add(new CameraMoveData(creaturePos + new Vector3(200 * faceValue, 200, 0), cameraActionTime12, zoomActionTime12, CameraMoveType.moveTo, CameraEaseType.easeOut));
                CameraZoomList.Add(new CameraZoomData(1.0f, cameraActionTime12, zoomActionTime12, CameraZoomType.zoomTo, CameraEaseType.easeOut));
                CameraMoveList.Add(new CameraMoveData(creaturePos + new Vector3(600 * faceValue, 200, 0), cameraActionTime12 *2, zoomActionTime12, CameraMoveType.moveTo, CameraEaseType.easeOut));
                CameraZoomList.Add(new CameraZoomData(1.3f, 1f, 0.5f, CameraZoomType.zoomTo, CameraEaseType.easeInOut));
                break;

            case 14://배틀매지션
                // Cases 14 and 18 queue the same numbers: one move to 400 units along the facing
                // side and 200 up, then zooms to 1.0 and 1.3.
                float cameraActionTime14 = 0.5f;
                float zoomActionTime14 = 0.5f;
                CameraMoveList.Add(new CameraMoveData(creaturePos + new Vector3(400 * faceValue, 200, 0), cameraActionTime14, zoomActionTime14, CameraMoveType.moveTo, CameraEaseType.easeOut));
                CameraZoomList.Add(new CameraZoomData(1.0f, cameraActionTime14, zoomActionTime14, CameraZoomType.zoomTo, CameraEaseType.easeOut));        
                CameraZoomList.Add(new CameraZoomData(1.3f, 1f, 0.5f, CameraZoomType.zoomTo, CameraEaseType.easeInOut));
                break;

            case 18://가디언
                // Numerically identical to case 14.
                float cameraActionTime15 = 0.5f;
                float zoomActionTime15 = 0.5f;
                CameraMoveList.Add(new CameraMoveData(creaturePos + new Vector3(400 * faceValue, 200, 0), cameraActionTime15, zoomActionTime15, CameraMoveType.moveTo, CameraEaseType.easeOut));
                CameraZoomList.Add(new CameraZoomData(1.0f, cameraActionTime15, zoomActionTime15, CameraZoomType.zoomTo, CameraEaseType.easeOut));
                CameraZoomList.Add(new CameraZoomData(1.3f, 1f, 0.5f, CameraZoomType.zoomTo, CameraEaseType.easeInOut));
                break;

            case 19:
                // Two moves and four zooms, so the two lists end with different lengths. The
                // target rises to 400 and then drops back to 200, with the second move taking 0.5
                // * 2 = 1.0, while zoom goes 1.3, 1.5, 1.0, 1.3.
                float cameraActionTime16 = 0.5f;
                float zoomActionTime16 = 0.5f;
                CameraMoveList.Add(new CameraMoveData(creaturePos + new Vector3(250 * faceValue, 400, 0), cameraActionTime16, zoomActionTime16, CameraMoveType.moveTo, CameraEaseType.easeOut));
                CameraMoveList.Add(new CameraMoveData(creaturePos + new Vector3(100 * faceValue, 200, 0), cameraActionTime16 * 2, zoomActionTime16, CameraMoveType.moveTo, CameraEaseType.easeOut));
                CameraZoomList.Add(new CameraZoomData(1.3f, cameraActionTime16, zoomActionTime16, CameraZoomType.zoomTo, CameraEaseType.easeOut));

                CameraZoomList.Add(new CameraZoomData(1.5f, 0.8f, 0.2f, CameraZoomType.zoomTo, CameraEaseType.easeInOut));
                CameraZoomList.Add(new CameraZoomData(1.0f, 1.0f, 0.2f, CameraZoomType.zoomTo, CameraEaseType.easeInOut));
                CameraZoomList.Add(new CameraZoomData(1.3f, 0.8f, 0.2f, CameraZoomType.zoomTo, CameraEaseType.easeInOut));
                break;

            case 20:
                // Three moves and two zooms. The third move passes 0 as its second argument, and
                // the second zoom reaches 1.5 with the literals 1.0 and 0.5.
                float cameraActionTime20_1 = 0.5f;
                float zoomActionTime20_1 = 0.5f;
                CameraMoveList.Add(new CameraMoveData(creaturePos + new Vector3(200 * faceValue, 200, 0), cameraActionTime20_1, zoomActionTime20_1, CameraMoveType.moveTo, CameraEaseType.easeOut));
                CameraMoveList.Add(new CameraMoveData(creaturePos + new Vector3(450 * faceValue, 390, 0), cameraActionTime20_1, zoomActionTime20_1, CameraMoveType.moveTo, CameraEaseType.easeOut));
                CameraMoveList.Add(new CameraMoveData(creaturePos + new Vector3(550 * faceValue, 250, 0), 0, zoomActionTime20_1, CameraMoveType.moveTo, CameraEaseType.easeOut));

                CameraZoomList.Add(new CameraZoomData(1.0f, cameraActionTime20_1, zoomActionTime20_1, CameraZoomType.zoomTo, CameraEaseType.easeOut));
                CameraZoomList.Add(new CameraZoomData(1.5f, 1.0f, 0.5f, CameraZoomType.zoomTo, CameraEaseType.easeInOut));
                break;

            case 21:
                // Three moves: the target goes out to 450 across and 400 up, then back to the
                // first target, with the last move halving its third argument to 0.25. The second
                // zoom passes 1 and 0.5 * 0.5 = 0.25 to reach 1.9.
                float cameraActionTime21 = 0.5f;
                float zoomActionTime21 = 0.5f;
                CameraMoveList.Add(new CameraMoveData(creaturePos + new Vector3(200 * faceValue, 200, 0), cameraActionTime21, zoomActionTime21, CameraMoveType.moveTo, CameraEaseType.easeOut));
                CameraMoveList.Add(new CameraMoveData(creaturePos + new Vector3(450 * faceValue, 400, 0), cameraActionTime21 *2, zoomActionTime21, CameraMoveType.moveTo, CameraEaseType.easeOut));
                CameraMoveList.Add(new CameraMoveData(creaturePos + new Vector3(200 * faceValue, 200, 0), cameraActionTime21 * 2, zoomActionTime21 * 0.5f, CameraMoveType.moveTo, CameraEaseType.easeOut));

                CameraZoomList.Add(new CameraZoomData(1.0f, cameraActionTime21, zoomActionTime21, CameraZoomType.zoomTo, CameraEaseType.easeOut));
                CameraZoomList.Add(new CameraZoomData(1.9f, 1, cameraActionTime21 * 0.5f, CameraZoomType.zoomTo, CameraEaseType.easeInOut));
                break;

            case 22:
                // One move and two zooms, all built by scaling the 0.5 locals. The move uses 1.0
                // and 0.25; the first zoom uses 0 and 0.25 to reach 1.3; the second uses 1 and 0.5
                // * 4 = 2.0 to reach 1.9.
                float cameraActionTime22_1 = 0.5f;
                float zoomActionTime22_1 = 0.5f;

                CameraMoveList.Add(new CameraMoveData(creaturePos + new Vector3(200 * faceValue, 200, 0), cameraActionTime22_1 * 2, zoomActionTime22_1 * 0.5f, CameraMoveType.moveTo, CameraEaseType.easeOut));

                CameraZoomList.Add(new CameraZoomData(1.3f, 0, zoomActionTime22_1 * 0.5f, CameraZoomType.zoomTo, CameraEaseType.easeInOut));
                CameraZoomList.Add(new CameraZoomData(1.9f, 1, zoomActionTime22_1 * 4, CameraZoomType.zoomTo, CameraEaseType.easeInOut));
                break;
                
            case 1003:
                // Three pairs in which zoom dips from 1.3 to 0.8 and returns to 1, while the
                // middle move drops the facing offset and goes straight up 400 units. The first
                // pair adds its zoom before its move and the later pairs do the reverse; the two
                // lists are separate, so only the order within each list changes the result.
                float cameraActionTime1003 = 0.5f;
                float zoomActionTime1003 = 0.2f;
                CameraZoomList.Add(new CameraZoomData(1.3f, cameraActionTime1003, zoomActionTime1003, CameraZoomType.zoomTo, CameraEaseType.easeOut));
                CameraMoveList.Add(new CameraMoveData(creaturePos + new Vector3(200 * faceValue, 200, 0), cameraActionTime1003, zoomActionTime1003, CameraMoveType.moveTo, CameraEaseType.easeOut));

                float cameraActionTime2_1003 = 0.3f;
                float zoomActionTime2_1003 = 0.2f;
                CameraMoveList.Add(new CameraMoveData(creaturePos + new Vector3(0, 400, 0), cameraActionTime2_1003, zoomActionTime2_1003, CameraMoveType.moveTo, CameraEaseType.easeOut));
                CameraZoomList.Add(new CameraZoomData(0.8f, cameraActionTime2_1003, zoomActionTime2_1003, CameraZoomType.zoomTo, CameraEaseType.easeOut));

                float cameraActionTime3_1003 = 0.6f;
                float zoomActionTime3_1003 = 0.2f;
                CameraMoveList.Add(new CameraMoveData(creaturePos + new Vector3(100 * faceValue, 200, 0), cameraActionTime3_1003, zoomActionTime3_1003, CameraMoveType.moveTo, CameraEaseType.easeOut));
                CameraZoomList.Add(new CameraZoomData(1, cameraActionTime3_1003, zoomActionTime3_1003, CameraZoomType.zoomTo, CameraEaseType.easeOut));
                break;

            case 3006:
                // Two pairs: first 100 across and 200 up at zoom 1, with 0.5 and 1.0; then 300
                // across and 300 up at zoom 1.3, with 1.4 and 0.2.
                float cameraActionTime3006 = 0.5f;
                float zoomActionTime3006 = 1.0f;
                CameraMoveList.Add(new CameraMoveData(creaturePos + new Vector3(100 * faceValue, 200, 0), cameraActionTime3006, zoomActionTime3006, CameraMoveType.moveTo, CameraEaseType.easeOut));
                CameraZoomList.Add(new CameraZoomData(1f, cameraActionTime3006, zoomActionTime3006, CameraZoomType.zoomTo, CameraEaseType.easeOut));

                float cameraActionTime2_3006 = 1.4f;
                float zoomActionTime2_3006 = 0.2f;
                CameraMoveList.Add(new CameraMoveData(creaturePos + new Vector3(300 * faceValue, 300, 0), cameraActionTime2_3006, zoomActionTime2_3006, CameraMoveType.moveTo, CameraEaseType.easeOut));
                CameraZoomList.Add(new CameraZoomData(1.3f, cameraActionTime2_3006, zoomActionTime2_3006, CameraZoomType.zoomTo, CameraEaseType.easeOut));
                break;

            case 4302:
                // Matches the default timings and zooms, but the move keeps x at 0, so the target
                // sits straight above the creature whichever way faceValue points.
                float cameraActionTime4302 = 0.5f;
                float zoomActionTime4302 = 0.5f;
                CameraMoveList.Add(new CameraMoveData(creaturePos + new Vector3(0, 200, 0), cameraActionTime4302, zoomActionTime4302, CameraMoveType.moveTo, CameraEaseType.easeOut));
                CameraZoomList.Add(new CameraZoomData(1.0f, cameraActionTime4302, zoomActionTime4302, CameraZoomType.zoomTo, CameraEaseType.easeOut));
                CameraZoomList.Add(new CameraZoomData(1.3f, 1, 0.5f, CameraZoomType.zoomTo, CameraEaseType.easeInOut));
                break;

            // Four CharNo values fall through to one shared body, and any value added to this
            // group gets exactly these steps.
            case 6303:
            case 6304:
            case 6201:
            case 6202:
                // Both moves use 0.5 as the second argument, while the second move doubles its
                // third argument to 1.0; the second zoom switches to easeInOut.
                float cameraActionTime622 = 0.5f;
                float zoomActionTime622 = 0.5f;
                CameraZoomList.Add(new CameraZoomData(1.0f, cameraActionTime622, zoomActionTime622, CameraZoomType.zoomTo, CameraEaseType.easeOut));
                CameraMoveList.Add(new CameraMoveData(creaturePos + new Vector3(100 * faceValue, 200, 0), cameraActionTime622, zoomActionTime622, CameraMoveType.moveTo, CameraEaseType.easeOut));
                CameraMoveList.Add(new CameraMoveData(creaturePos + new Vector3(600 * faceValue, 200, 0), cameraActionTime622, zoomActionTime622*2, CameraMoveType.moveTo, CameraEaseType.easeOut));
                CameraZoomList.Add(new CameraZoomData(1.3f, cameraActionTime622, zoomActionTime622, CameraZoomType.zoomTo, CameraEaseType.easeInOut));
                break;

            case 6301:
                // Zooms to 1.5 and then 2.0, the second step using the literals 1.0 and 0.5.
                float cameraActionTime6301 = 0.5f;
                float zoomActionTime6301 = 0.5f;
                CameraMoveList.Add(new CameraMoveData(creaturePos + new Vector3(200 * faceValue, 200, 0), cameraActionTime6301, zoomActionTime6301, CameraMoveType.moveTo, CameraEaseType.easeOut));
                CameraZoomList.Add(new CameraZoomData(1.5f, cameraActionTime6301, zoomActionTime6301, CameraZoomType.zoomTo, CameraEaseType.easeOut));
                CameraZoomList.Add(new CameraZoomData(2.0f, 1.0f, 0.5f, CameraZoomType.zoomTo, CameraEaseType.easeInOut));
                break;

            case 6302:
                // A single pair: 350 across and 200 up, with zoom 2.0 on easeInOut.
                float cameraActionTime6302 = 0.5f;
                float zoomActionTime6302 = 0.5f;
                CameraMoveList.Add(new CameraMoveData(creaturePos + new Vector3(350 * faceValue, 200, 0), cameraActionTime6302, zoomActionTime6302, CameraMoveType.moveTo, CameraEaseType.easeOut));
                CameraZoomList.Add(new CameraZoomData(2.0f, cameraActionTime6302, zoomActionTime6302, CameraZoomType.zoomTo, CameraEaseType.easeInOut));
                break;

            case 6306:
                // Same shape as case 6302, but the target is 200 across and 400 up.
                float cameraActionTime6306 = 0.5f;
                float zoomActionTime6306 = 0.5f;
                CameraMoveList.Add(new CameraMoveData(creaturePos + new Vector3(200 * faceValue, 400, 0), cameraActionTime6306, zoomActionTime6306, CameraMoveType.moveTo, CameraEaseType.easeOut));
                CameraZoomList.Add(new CameraZoomData(2.0f, cameraActionTime6306, zoomActionTime6306, CameraZoomType.zoomTo, CameraEaseType.easeInOut));
                break;

            case 7101:
                // The first zoom doubles its second argument to 1.0 and is the only step in this
                // method using easeIn; the second zoom then eases to 1.2.
                float cameraActionTime7101 = 0.5f;
                float zoomActionTime7101 = 0.5f;
                CameraMoveList.Add(new CameraMoveData(creaturePos + new Vector3(450 * faceValue, 400, 0), cameraActionTime7101, zoomActionTime7101, CameraMoveType.moveTo, CameraEaseType.easeOut));
                CameraZoomList.Add(new CameraZoomData(1.3f, cameraActionTime7101*2, zoomActionTime7101, CameraZoomType.zoomTo, CameraEaseType.easeIn));
                CameraZoomList.Add(new CameraZoomData(1.2f, 1, 0.5f, CameraZoomType.zoomTo, CameraEaseType.easeInOut));    
                
                break;

            case 7102:
                // The first zoom doubles its second argument to 1.0 and reaches 1.4 before the
                // second settles at 1.3; the move has no faceValue term.
                float cameraActionTime7102 = 0.5f;
                float zoomActionTime7102 = 0.5f;
                CameraMoveList.Add(new CameraMoveData(creaturePos + new Vector3(0, 400, 0), cameraActionTime7102, zoomActionTime7102, CameraMoveType.moveTo, CameraEaseType.easeOut));
                CameraZoomList.Add(new CameraZoomData(1.4f, cameraActionTime7102*2, zoomActionTime7102, CameraZoomType.zoomTo, CameraEaseType.easeOut));
                CameraZoomList.Add(new CameraZoomData(1.3f, 1, 0.5f, CameraZoomType.zoomTo, CameraEaseType.easeInOut));  
                break;

            case 7304:
                // Same zoom steps as case 7102, but the move is offset 100 units along the facing
                // side.
                float cameraActionTime7304 = 0.5f;
                float zoomActionTime7304 = 0.5f;
                CameraMoveList.Add(new CameraMoveData(creaturePos + new Vector3(100 * faceValue, 400, 0), cameraActionTime7304, zoomActionTime7304, CameraMoveType.moveTo, CameraEaseType.easeOut));
                CameraZoomList.Add(new CameraZoomData(1.4f, cameraActionTime7304*2, zoomActionTime7304, CameraZoomType.zoomTo, CameraEaseType.easeOut));
                CameraZoomList.Add(new CameraZoomData(1.3f, 1, 0.5f, CameraZoomType.zoomTo, CameraEaseType.easeInOut));  
                break;

            case 7305:
                // Zoom goes to 1.5 and then 2, while the move goes straight up 200 with no facing
                // offset.
                float cameraActionTime7305 = 0.5f;
                float zoomActionTime7305 = 0.5f;
                CameraMoveList.Add(new CameraMoveData(creaturePos + new Vector3(0, 200, 0), cameraActionTime7305, zoomActionTime7305, CameraMoveType.moveTo, CameraEaseType.easeOut));
                CameraZoomList.Add(new CameraZoomData(1.5f, cameraActionTime7305, zoomActionTime7305, CameraZoomType.zoomTo, CameraEaseType.easeOut));
                CameraZoomList.Add(new CameraZoomData(2f, 1, 0.5f, CameraZoomType.zoomTo, CameraEaseType.easeInOut));  
                break;

            case 7202:
                // The first pair passes 0 as its second argument and 0.8 as its third; the second
                // pair uses 0.5 and 0.3 to reach zoom 1.3, 600 units along the facing side.
                float cameraActionTime72 = 0f;
                float zoomActionTime72 = 0.8f;

                CameraZoomList.Add(new CameraZoomData(1.0f, cameraActionTime72, zoomActionTime72, CameraZoomType.zoomTo, CameraEaseType.easeOut));
                CameraMoveList.Add(new CameraMoveData(creaturePos + new Vector3(200 * faceValue, 200, 0), cameraActionTime72, zoomActionTime72, CameraMoveType.moveTo, CameraEaseType.easeOut));

                float cameraActionTime74 = 0.5f;
                float zoomActionTime74 = 0.3f;

                CameraZoomList.Add(new CameraZoomData(1.3f, cameraActionTime74, zoomActionTime74, CameraZoomType.zoomTo, CameraEaseType.easeOut));
                CameraMoveList.Add(new CameraMoveData(creaturePos + new Vector3(600 * faceValue, 200, 0), cameraActionTime74, zoomActionTime74, CameraMoveType.moveTo, CameraEaseType.easeOut));

                break;
            
            case 7301:
                // Cases 7301, 7302 and 7303 queue identical values: zoom 1.0 with 0 and 0.3, then
                // zoom 1.24 with 0.2 and 0.5, moving from 50 to 500 units along the facing side.
                float cameraActionTime7301 = 0f;
                float zoomActionTime7301 = 0.3f;
                CameraZoomList.Add(new CameraZoomData(1.0f, cameraActionTime7301, zoomActionTime7301, CameraZoomType.zoomTo, CameraEaseType.easeOut));
                CameraMoveList.Add(new CameraMoveData(creaturePos + new Vector3(50 * faceValue, 200, 0), cameraActionTime7301, zoomActionTime7301, CameraMoveType.moveTo, CameraEaseType.easeOut));

                float cameraActionTime7401 = 0.2f;
                float zoomActionTime7401 = 0.5f;

                CameraZoomList.Add(new CameraZoomData(1.24f, cameraActionTime7401, zoomActionTime7401, CameraZoomType.zoomTo, CameraEaseType.easeOut));
                CameraMoveList.Add(new CameraMoveData(creaturePos + new Vector3(500 * faceValue, 200, 0), cameraActionTime7401, zoomActionTime7401, CameraMoveType.moveTo, CameraEaseType.easeOut));

                break;

            case 7302:
                // Same values as case 7301.
                float cameraActionTime7302 = 0f;
                float zoomActionTime7302 = 0.3f;
                CameraZoomList.Add(new CameraZoomData(1.0f, cameraActionTime7302, zoomActionTime7302, CameraZoomType.zoomTo, CameraEaseType.easeOut));
                CameraMoveList.Add(new CameraMoveData(creaturePos + new Vector3(50 * faceValue, 200, 0), cameraActionTime7302, zoomActionTime7302, CameraMoveType.moveTo, CameraEaseType.easeOut));
                
                float cameraActionTime7402 = 0.2f;
                float zoomActionTime7402 = 0.5f;

                CameraZoomList.Add(new CameraZoomData(1.24f, cameraActionTime7402, zoomActionTime7402, CameraZoomType.zoomTo, CameraEaseType.easeOut));
                CameraMoveList.Add(new CameraMoveData(creaturePos + new Vector3(500 * faceValue, 200, 0), cameraActionTime7402, zoomActionTime7402, CameraMoveType.moveTo, CameraEaseType.easeOut));
                break;
            
            case 7303:
                // Same values as case 7301.
                float cameraActionTime7303 = 0f;
                float zoomActionTime7303 = 0.3f;
                CameraZoomList.Add(new CameraZoomData(1.0f, cameraActionTime7303, zoomActionTime7303, CameraZoomType.zoomTo, CameraEaseType.easeOut));
                CameraMoveList.Add(new CameraMoveData(creaturePos + new Vector3(50 * faceValue, 200, 0), cameraActionTime7303, zoomActionTime7303, CameraMoveType.moveTo, CameraEaseType.easeOut));

                float cameraActionTime7403 = 0.2f;
                float zoomActionTime7403 = 0.5f;

                CameraZoomList.Add(new CameraZoomData(1.24f, cameraActionTime7403, zoomActionTime7403, CameraZoomType.zoomTo, CameraEaseType.easeOut));
                CameraMoveList.Add(new CameraMoveData(creaturePos + new Vector3(500 * faceValue, 200, 0), cameraActionTime7403, zoomActionTime7403, CameraMoveType.moveTo, CameraEaseType.easeOut));
                break;

            default:
                // Any CharNo not listed gets one move to 200 across and 200 up, plus zooms to 1.0
                // and then 1.3. For example, with faceValue 1 and the creature at (10, 0, 0), the
                // target is (210, 200, 0).
                float cameraActionTime7 = 0.5f;
                float zoomActionTime7 = 0.5f;
                CameraMoveList.Add(new CameraMoveData(creaturePos + new Vector3(200 * faceValue, 200, 0), cameraActionTime7, zoomActionTime7, CameraMoveType.moveTo, CameraEaseType.easeOut));
                CameraZoomList.Add(new CameraZoomData(1.0f, cameraActionTime7, zoomActionTime7, CameraZoomType.zoomTo, CameraEaseType.easeOut));
                CameraZoomList.Add(new CameraZoomData(1.3f, 1, 0.5f, CameraZoomType.zoomTo, CameraEaseType.easeInOut));
                break;
        }

        // Called once, after the switch has finished appending, so both lists hold the case's full
        // set of steps when it runs.
        StartCameraAction();
    }

    /// <summary>
    /// Wraps the base check without changing its result; the extra work happens only when the base
    /// reports true.
    /// </summary>
    protected override bool CheckAllActionFinish()
    {
        bool isReturn = base.CheckAllActionFinish();

        if (isReturn)
        {
            // Zoom is reset to Default before auto targeting is restored.
            followCamera.setZoom(FollowCamera.ZoomStatus.Default);
            Transform autoTarget = null;

            // The scene control's checkFrontCreature decides which creature the camera follows
            // next.
            CreatureBasic aliveCreature = SingleInstance<BattleDataManager>.Instance.getSceneControl().checkFrontCreature();
            // When no creature is returned, autoTarget stays null and SetAutoSideVisible is
            // skipped, but auto targeting is still switched on below with that null target.
            if (aliveCreature != null)
            {
                autoTarget = aliveCreature.cachedTransform;
                // Side visibility is set from the chosen creature's creaturePosSideRate.
                followCamera.SetAutoSideVisible(aliveCreature.creaturePosSideRate);
            }

            SingleInstance<BattleDataManager>.Instance.getSceneControl().setAutoTargetCamera(true, autoTarget);
        }

        // Returns exactly the base result.
        return isReturn;
    }
}
