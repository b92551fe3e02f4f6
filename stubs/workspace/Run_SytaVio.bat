#!/usr/bin/python3
# Stand-in for Run_SytaVio.bat, the SytaVio automation run, in the workspace (its working
# directory): reads IPAddress, Port and InputFile from GIT\POS_Apps\SytaVio\Automation\
# Test1_Config.txt, sends each transaction of the input file to Mirage there (a case passes when
# approved, fails when declined, and is a response missed when no answer comes), and writes
# Automation_Results\<stamp>\TransactionResults.txt and Log.txt from what happened.
import os
import socket
import time

automation = os.path.join("GIT", "POS_Apps", "SytaVio", "Automation")
with open(os.path.join(automation, "Test1_Config.txt")) as f:
    config = dict(line.strip().split("=", 1) for line in f if "=" in line)
host, port, input_file = config["IPAddress"], int(config["Port"]), config["InputFile"]
with open(os.path.join(automation, input_file)) as f:
    cases = [line.strip() for line in f if line.strip()]

log = ["INFO:Automation Input file name: %s" % input_file, "INFO:IPAddress: %s" % host]
counts = {"PASSED": 0, "FAILED": 0, "RESPONSE MISSED": 0}
for number, case in enumerate(cases, 1):
    try:
        with socket.create_connection((host, port), timeout=5) as conn:
            conn.sendall((case + "\r\n").encode())
            answer = conn.makefile().readline().strip()
    except OSError as error:
        answer = "no response (%s)" % error
    outcome = "PASSED" if answer.startswith("APPROVED") else "FAILED" if answer.startswith("DECLINED") else "RESPONSE MISSED"
    counts[outcome] += 1
    log.append("INFO:Case %d: %s -> %s: %s" % (number, case, answer, outcome))

results = os.path.join(automation, "Automation_Results", time.strftime("%Y%m%d_%H%M%S"))
os.makedirs(results)
with open(os.path.join(results, "Log.txt"), "w") as f:
    f.write("\r\n".join(log) + "\r\n")
with open(os.path.join(results, "TransactionResults.txt"), "w") as f:
    f.write("TOTAL TESTCASES EXECUTED: %d\r\n" % len(cases))
    for outcome, count in counts.items():
        f.write("TOTAL TESTCASES %s: %d\r\n" % (outcome, count))
    f.write("AUTOMATION COMPLETED AT: %s\r\n" % time.strftime("%m/%d/%Y %H:%M:%S"))
print("Run_SytaVio.bat: %d cases, %s" % (len(cases), counts))
