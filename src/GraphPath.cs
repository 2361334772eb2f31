using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Граф круга, описывает все точки и "правильный" путь по которому должны ехать машинки AI
/// Длч генерации пути используются сегменты, сегменты находятся на развилках, у них есть ссылки на сегменты ведущие в них
/// и сегменты в которые ведут
/// </summary>

public class GraphPath : MonoBehaviour {
        
    private Waypoint[] _waypoints;
    
    public List<Segment> segments = new List<Segment>();

    private List<Waypoint> _forkWaypoints;

    /// <summary>
    /// Точка из которой происходит генерация пути, для генерации пути из любой точки через метод GetLapPath(Waypoint) помечая точки из которых можно начать нужно
    /// в эти точки поставить галочки IsStart в инспекторе
    /// </summary>
    private Waypoint _pathStartWaypoint;

    private List<Waypoint> _testPath;

    private void Start() {
        segments = CreateSegments(GetWaypoints()[0]);
        ConnectSegments();
    }
    
    private void Update () {
        if (Input.GetKeyDown("t")) {
            _testPath = GetLapPath(_waypoints[6]);
        }
    }

    /// <summary>
    /// Возвращает все точки круга
    /// </summary>
    public Waypoint[] GetWaypoints() {
        if (_waypoints == null) {
            _waypoints = GetComponentsInChildren<Waypoint>();
        }
        return _waypoints;
    }


    /// <summary>
    /// Возвращает список точек по которым нужно объехать круг начиная 
    /// может возвращать рандомный путь (будет ехать к разным кольцам в районе левела)
    /// может возвращать базовый путь (от него будут отходить линейные пути, используется всегда кроме первого спавна)
    /// </summary>
    public List<Waypoint> GetLapPath(bool random = false, bool basePath = false) {
        return FindPath(_pathStartWaypoint, null, random, basePath);
    }


    /// <summary>
    /// Возвращает список точек по которым нужно объехать круг
    /// </summary>
    public List<Waypoint> GetLapPath(Waypoint fromWaypoint = null) {
        List<Waypoint> path = FindPath(_pathStartWaypoint, fromWaypoint);
        List<Waypoint> extraPath = FindPath(fromWaypoint, null, false, true);
        
        path.AddRange(extraPath);
        
        return path;
    }

    /// <summary>
    /// Поиск пути обходом графа сегментов в глубину
    /// </summary>
    private List<Waypoint> FindPath(Waypoint fromWaypoint = null, Waypoint toWaypoint = null, bool rand = false, bool basePath = false) {
        // если сегмент только один, то выдаём точки круга от fromWaypoint до toWaypoint (без неё) или до конца круга
        if (segments.Count == 1) {
            List<Waypoint> lap = new List<Waypoint>(_waypoints);
            int fromIndex = lap.IndexOf(fromWaypoint);
            int toIndex = lap.IndexOf(toWaypoint);
            return lap.GetRange(fromIndex, (toIndex > 0 ? toIndex : lap.Count) - fromIndex);
        }
        
        // Начальный и конечный сегменты
        Segment startSegment;
        Segment endSegment;

        if (fromWaypoint == null) {
            // если не задана стартовая точка с которой найти сегмент то устанавливаем в качестве стартового первый сегмент
            startSegment = FindSegmentByWaypoint(_pathStartWaypoint)[0];
        } else {
            startSegment = FindSegmentByWaypoint(fromWaypoint)[0];
        }
        
        if (toWaypoint == null || toWaypoint == _pathStartWaypoint) {
            endSegment = FindSegmentByWaypoint(_pathStartWaypoint)[1];
        } else {
            endSegment = FindSegmentByWaypoint(toWaypoint)[0];
        }
        

        Stack<Segment> stack = new Stack<Segment>();
        if (startSegment != endSegment) stack.Push(startSegment);

        List<Segment> checkedSegments = new List<Segment>(); 
        Dictionary<Segment, Segment> childToParent = new Dictionary<Segment, Segment>();
        while (stack.Count > 0)
        {
            Segment cur = stack.Pop();

            if (rand && basePath == false) {
                // для случайного пути обходим следующие сегменты в случайном порядке
                List<Segment> randSegs = new List<Segment>(cur.NextSegments);
                while (randSegs.Count > 0) {
                    int ind = Random.Range(0, randSegs.Count);
                    Segment randSeg = randSegs[ind];

                    if (!checkedSegments.Contains( randSeg )) {
                        stack.Push(randSeg);
                        checkedSegments.Add(randSeg);
                        childToParent.Add(randSeg, cur);
                    }
                    
                    randSegs.Remove(randSeg);
                }
            }
            else if (basePath == false) {
                // для обычного пути проходим по всем ребрам и под обходим их
                foreach (Segment child in cur.NextSegments) {
                    if (!checkedSegments.Contains( child )) {
                        stack.Push(child);
                        checkedSegments.Add(child);
                        childToParent.Add(child, cur);
                    }
                }
            }
            else {
                // для дополнительного пути с init точки дополняем путь ветвью ведущей к этой точке
                if (!checkedSegments.Contains( cur.NextSegments[0] )) {
                    stack.Push(cur.NextSegments[0]);
                    checkedSegments.Add(cur.NextSegments[0]);
                    childToParent.Add(cur.NextSegments[0], cur);
                }
            }

            if (cur == endSegment) {
                break;
            }
        }
        
        // составляем список сегментов до выбранного пути
        List<Segment> segmentsPath = new List<Segment>();
        
        if (childToParent.Count > 0) {
            Segment segment = childToParent[endSegment];
            
            while (
                childToParent.ContainsKey(segment)
                && segment != null
                && segment != startSegment
                && segment != endSegment
                && segmentsPath.Count < _waypoints.Length
            ) {
                
                segmentsPath.Add(segment);
                segment = childToParent[segment];
            }
        }
        
        segmentsPath.Reverse();
        
        segmentsPath.Insert(0, startSegment);
        if (childToParent.Count > 0) segmentsPath.Add(endSegment);
        
        // составляем список точек по сегментам
        List<Waypoint> path = new List<Waypoint>();
        
        path.Add(fromWaypoint);

        bool putInList = false;
        
        foreach (var segment in segmentsPath) {
        
            foreach (var waypoint in segment._waypoints) {
                
                if (waypoint == fromWaypoint) {
                    // доходим до точки fromWaypoint
                    putInList = true;
                }
                
                if (putInList == true && path[path.Count - 1] != waypoint) {
                    // после доходим до точки fromWaypoint и подвязываем пути
                    path.Add (waypoint);
                }
                
                if (
                    // если доходим до конца до стартовой точки или переходим на следующий сегмент если
                    // сегмент не последний обрываем цикл и переходим на следующий сегмент
                    waypoint.IsStart && segment == endSegment) {
                    
                    if (path[path.Count - 1] != waypoint) {
                        path.Add (waypoint);
                    }
                    
                    break;
                }

                if (waypoint == toWaypoint) {
                    if (path[path.Count - 1] != waypoint) {
                        path.Add (waypoint);
                    }
                    break;
                }
            }
        }
       
        path.RemoveAt(path.Count - 1);

        
        return path;
    }

    /// <summary>
    /// Находит все сегменты по заданой поинте, такая ситуация может быть когда две ленты пересекаются только в одной точке
    /// у сегментов может быть вообще одна точка, если сегмент из неё начинается, тогда такой сегмент нельзя 
    /// рассматривать как внутреннее ребро
    /// </summary>
    private List<Segment> FindSegmentByWaypoint(Waypoint waypoint) {
        List<Segment> findedSgments = new List<Segment>();
        
        foreach (var segment in segments) {
            foreach (var wpInSegment in segment._waypoints) {
                if (wpInSegment == waypoint) {
                    findedSgments.Add(segment);
                }
            }
        }
        
        return findedSgments;
    }

    /// <summary>
    /// Связывает сегменты изменяя NextSegments и PrevSegments
    /// </summary>
    private void ConnectSegments() {
        foreach (Segment segment in segments) {
            Waypoint firstWp = segment.GetFirstWaypoint();
            Waypoint lastWp = segment.GetLastWaypoint();
            
            List<Segment> firstWpList = FindSegmentByWaypoint( firstWp );
            List<Segment> lastWpList = FindSegmentByWaypoint( lastWp );

            List<Segment> fromList = new List<Segment>();
            List<Segment> toList = new List<Segment>();

            foreach (var anoterSegment in firstWpList) {
                if (anoterSegment.GetLastWaypoint() == firstWp) {
                    fromList.Add(anoterSegment);
                }
            }
            
            foreach (var anoterSegment in lastWpList) {
                if (anoterSegment.GetFirstWaypoint() == lastWp) {
                    toList.Add(anoterSegment);
                }
            }

            segment.NextSegments = toList;
            segment.PrevSegments = fromList;
        }
    }
    
    /// <summary>
    /// Создаём сегменты
    /// всегда одно ребро, если у последней вершины ребра больше 1, то она становиться концом одного ребра и началом другого
    /// </summary>
    private List<Segment> CreateSegments(Waypoint startFromWaypoint) {
        _pathStartWaypoint = startFromWaypoint;
        
        Waypoint[] waypoints = GetWaypoints();

        List<Waypoint> forkList = new List<Waypoint>();
        List<Segment> segmentList = new List<Segment>();

        forkList.Add(startFromWaypoint);
        
        foreach (var waypoint in waypoints) {
            if (waypoint != startFromWaypoint && (waypoint.NextWaypoints.Count > 1 || waypoint.PrevWaypoints.Count > 1)) {
                forkList.Add(waypoint);
            }
        }

        int segmentCounter = 0;
        
        // создаём отдельный путь для каждой развилки
        foreach (var fork in forkList) {
            foreach (var nextWp in fork.NextWaypoints) {
                segmentCounter++;
                
                Segment segment = new Segment(fork);
                segment.name = segmentCounter.ToString();
                
                segment._waypoints.Add(nextWp);
                segmentList.Add(segment);
            }
        }
        
        foreach (var segment in segmentList) {
            Waypoint lastWp = segment._waypoints[segment._waypoints.Count - 1];
            for (; lastWp.NextWaypoints.Count == 1 && lastWp.PrevWaypoints.Count == 1; lastWp = lastWp.GetNextWaypoint ()) {
                if (lastWp == startFromWaypoint) {
                    break;
                }
                
                if (lastWp != segment._waypoints[segment._waypoints.Count - 1]) {
                    segment._waypoints.Add(lastWp);
                }
            }
            if (lastWp != segment._waypoints[segment._waypoints.Count - 1]) {
                segment._waypoints.Add(lastWp);
            }
        }

        return segmentList;
    }

    /// <summary>
    /// Возвращает ближайшую точку из всех имеющихся в графе относительно переданной 
    /// </summary>
    /// <param name="pos">относительно какой позции искать ближайшую точку</param>
    /// <returns>ближайшая точка</returns>
    public Waypoint GetNearestWaypoint(Vector3 pos) {
        Waypoint candidate = null;
        float minimalDistance = 1000f;

        foreach (var wp in _waypoints) {
            if (candidate == null) {
                candidate = wp;
                minimalDistance = Vector3.Distance(pos, wp.GetPosition());
            } else if (Vector3.Distance(pos, wp.GetPosition()) < minimalDistance) {
                candidate = wp;
                minimalDistance = Vector3.Distance(pos, wp.GetPosition());
            }
        }

        return candidate;
    }

    private void OnDrawGizmos() {
        if (_testPath == null || _testPath.Count < 2) return;

        for (int i = 1; i < _testPath.Count; i++) {
            Gizmos.DrawLine(_testPath[i-1].transform.position + Vector3.up * 2, _testPath[i].transform.position + Vector3.up * 2);
        }
    }
}
