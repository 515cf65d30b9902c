/*
 * Holds a deadline and a task id for each of two careers.
 */
using UnityEngine;

public class CareerDeadlineInfo
{
    public int career1_deadline;
    public int career1_task_id;
    public int career2_deadline;
    public int career2_task_id;
}
