#!/bin/sh
# Stand-in for the site's start script that HelloWorld starts for a x86e_win64 session.
# Prints its name, its arguments and the variables it inherited, and appends the same line to
# start_x86e_win64.log in its working directory.
line="$(basename "$0") $* PROCTYPE=$PROCTYPE SHIPCODE=$SHIPCODE PROEPROCID=$PROEPROCID PRO_COMM_MSG_EXE=$PRO_COMM_MSG_EXE"
echo "$line"
echo "$line" >> start_x86e_win64.log
