/*
 * Behavior Designer condition that succeeds while the EnemyView's current animator state carries
 * Tag, and fails if there is no EnemyView or Tag is empty.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

[TaskCategory("Basic/Animator")]
public class AnimatorStateIsTag : Conditional
{
    EnemyView view;
    public string Tag = string.Empty;
    public override void OnAwake()
    {
        view = GetComponent<EnemyView>();
    }

    public override TaskStatus OnUpdate()
    {
        if (view == null || string.IsNullOrEmpty(Tag)) return TaskStatus.Failure;
        return view.AnimationViewComponent.CurrentStateinfo.IsTag(Tag) ? TaskStatus.Success : TaskStatus.Failure;
    }
}
